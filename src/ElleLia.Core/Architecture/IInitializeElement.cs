namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>Called once every element of the container is registered.</summary>
    public interface IInitializeElement
    {
        void InitializeElement();
    }
}
