/*
 * Lets scene elements fetch the scene camera through this interface.
 */
namespace ElleLia.Core.Camera.Data
{
    public interface ICameraSceneManager
    {
        UnityEngine.Camera Camera { get; }
    }
}
