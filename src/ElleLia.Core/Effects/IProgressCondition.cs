namespace ElleLia.Core.Effects.Data
{
    /// <summary>
    /// A condition that reports how much of it is left.
    /// </summary>
    public interface IProgressCondition
    {
        /// <summary>What is left of the condition, from 1 down to 0.</summary>
        float Progress { get; }
    }
}
