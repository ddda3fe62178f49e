using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>A manager that registers itself as an element of its container.</summary>
    public abstract class LogicManager<TContainer> : ILogicManager<TContainer> where TContainer : IElementsContainer
    {
        protected LogicManager(TContainer p_container)
        {
            Container = p_container;
            Container.AddElement(this);
        }

        public TContainer Container { get; }
    }
}
