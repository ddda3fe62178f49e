/*
 * Wraps a RectTransform with an optional template. GetReference searches the fixed hierarchy for
 * named components. AddRuntimeElement clones the template under the element, and
 * DestroyAllRuntimeElements removes those clones. The list of clones keeps them out of searches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    /// <summary>A part of a panel: its named children, and the runtime elements made from its template.</summary>
    [Serializable]
    public class UiElement
    {
        [SerializeField]
        private RectTransform _transform;

        [SerializeField]
        private RectTransform _template;

        private readonly List<RectTransform> _runtimeElements = new List<RectTransform>();

        public RectTransform Transform => _transform;

        public IEnumerable<RectTransform> RuntimeElements => _runtimeElements;

        /// <summary>The component T on the child named <paramref name="p_name"/>, outside the template and the runtime elements.</summary>
        public T GetReference<T>(string p_name) where T : Component
        {
            return Find<T>(_transform, p_name);
        }

        public RectTransform AddRuntimeElement()
        {
            // The clone is parented to the element and activated, so the template itself can stay
            // inactive.
            RectTransform element = UnityEngine.Object.Instantiate(_template, _transform);
            element.gameObject.SetActive(true);
            _runtimeElements.Add(element);
            return element;
        }

        public void DestroyAllRuntimeElements()
        {
            foreach (RectTransform element in _runtimeElements)
            {
                // Unity destroys the objects at the end of the frame, while the list is cleared at
                // once.
                UnityEngine.Object.Destroy(element.gameObject);
            }

            _runtimeElements.Clear();
        }

        private T Find<T>(Transform p_transform, string p_name) where T : Component
        {
            // Skips the template and each clone along with their whole subtrees, so a name
            // repeated inside a clone never shadows a fixed child.
            if (p_transform == _template || _runtimeElements.Contains(p_transform as RectTransform))
            {
                return null;
            }

            if (p_transform.gameObject.name == p_name && p_transform.GetComponent<T>() != null)
            {
                return p_transform.GetComponent<T>();
            }

            // Searches depth first, starting from the element itself. The first match in child
            // order wins: a name under child 0 beats the same name on child 1.
            for (int i = 0; i < p_transform.childCount; i++)
            {
                T found = Find<T>(p_transform.GetChild(i), p_name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
