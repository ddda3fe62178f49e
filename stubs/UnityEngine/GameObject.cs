// Stand-in for the Unity engine (UnityEngine core module): a game object with its components and children.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
        /// defined is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string p_name = "New Game Object", params Type[] p_components)
        {
            name = p_name;
            transform = new Transform { gameObject = this };
            _components.Add(transform);

            foreach (Type componentType in p_components)
            {
                AddComponent(componentType);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool p_value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the
            // components.
            _activeSelf = p_value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type p_type)
        {
            // Unlike Unity, no Awake or OnEnable is called on the new component.
            Component component = (Component)Activator.CreateInstance(p_type, true);
            component.gameObject = this;

            if (component is Transform newTransform)
            {
                Transform parent = transform.parent;
                while (transform.childCount > 0)
                {
                    transform.GetChild(0).SetParent(newTransform);
                }
                transform.SetParent(null);
                _components.Remove(transform);
                transform = newTransform;
                newTransform.SetParent(parent);
            }

            _components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            List<T> found = new List<T>();
            if (p_includeInactive || activeInHierarchy)
            {
                Collect(this, p_includeInactive, found);
            }
            return found.ToArray();
        }

        internal void RemoveComponent(Component p_component)
        {
            _components.Remove(p_component);
        }

        private static void Collect<T>(GameObject p_gameObject, bool p_includeInactive, List<T> p_found)
        {
            if (!p_includeInactive && !p_gameObject.activeSelf)
            {
                return;
            }

            p_found.AddRange(p_gameObject._components.OfType<T>());

            for (int i = 0; i < p_gameObject.transform.childCount; i++)
            {
                Collect(p_gameObject.transform.GetChild(i).gameObject, p_includeInactive, p_found);
            }
        }
    }
}
