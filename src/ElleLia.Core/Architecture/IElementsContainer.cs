/*
 * A container of elements; each LogicManager adds itself through AddElement.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface IElementsContainer
    {
        void AddElement(object p_element);
        T GetElement<T>(bool p_required = false);
    }
}
