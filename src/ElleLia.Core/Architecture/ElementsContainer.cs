/*
 * Keeps objects in the order they were added and returns the first one assignable to a requested
 * type; managers add themselves through LogicManager's constructor. Once all are added,
 * InitializeElements and DisposeElements call the matching interface on each element that
 * implements it, in add order.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>Holds elements and finds them by any type they can be assigned to.</summary>
    public abstract class ElementsContainer : IElementsContainer
    {
        private readonly List<object> _elements = new List<object>();

        public void AddElement(object p_element)
        {
            _elements.Add(p_element);
        }

        public T GetElement<T>(bool p_required = false)
        {
            T element = _elements.OfType<T>().FirstOrDefault();

            if (element == null && p_required)
            {
                throw new KeyNotFoundException($"{GetType().Name} has no element of type {typeof(T).Name}");
            }

            return element;
        }

        public void InitializeElements()
        {
            // The list is copied first, so an element that adds others during the call doesn't
            // break the loop; elements added that way aren't initialized in this pass.
            foreach (IInitializeElement element in _elements.OfType<IInitializeElement>().ToArray())
            {
                element.InitializeElement();
            }
        }

        public void DisposeElements()
        {
            foreach (IDisposeElement element in _elements.OfType<IDisposeElement>().ToArray())
            {
                element.DisposeElement();
            }
        }
    }
}
