namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>Called when the container is torn down.</summary>
    public interface IDisposeElement
    {
        void DisposeElement();
    }
}
