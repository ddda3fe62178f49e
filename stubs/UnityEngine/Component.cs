// Stand-in for the Unity engine (UnityEngine core module): components, behaviours and transforms.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(p_includeInactive);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => _children.Count;

        public Transform GetChild(int p_index)
        {
            return _children[p_index];
        }

        /// <summary>
        /// Only the children lists change here. Unity's SetParent by default keeps the world
        /// position, but this stub has no position to keep.
        /// </summary>
        public void SetParent(Transform p_parent)
        {
            _parent?._children.Remove(this);
            _parent = p_parent;
            _parent?._children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
