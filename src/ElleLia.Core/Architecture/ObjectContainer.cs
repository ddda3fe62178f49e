using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    public class ObjectContainer : ElementsContainer, IObjectContainer
    {
        public ObjectContainer(ISceneContainer p_scene, GameObject p_gameObject)
        {
            Scene = p_scene;
            GameObject = p_gameObject;
        }

        /// <summary>The scene the object is in; the player moves into each newly built scene.</summary>
        public ISceneContainer Scene { get; set; }

        public GameObject GameObject { get; }

        public bool IsEnabled { get; private set; } = true;

        public void Enable() => IsEnabled = true;

        public void Disable() => IsEnabled = false;
    }
}
