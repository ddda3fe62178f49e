/*
 * Holds the scene's camera, given at construction, as an element of the scene container that other
 * elements can look up.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Camera.Data;

namespace ElleLia.Core.Camera.Logic
{
    public class CameraSceneManager : LogicManager<ISceneContainer>, ICameraSceneManager
    {
        public CameraSceneManager(ISceneContainer p_container, UnityEngine.Camera p_camera) : base(p_container)
        {
            Camera = p_camera;
        }

        public UnityEngine.Camera Camera { get; }
    }
}
