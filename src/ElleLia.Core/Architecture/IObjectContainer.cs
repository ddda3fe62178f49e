/*
 * Container for one scene object's elements, with its scene, GameObject and enabled flag.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public interface IObjectContainer : IElementsContainer
    {
        ISceneContainer Scene { get; }
        GameObject GameObject { get; }
        bool IsEnabled { get; }

        void Enable();
        void Disable();
    }
}
