namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>A manager that belongs to a container of the given kind.</summary>
    public interface ILogicManager<TContainer>
    {
    }
}
