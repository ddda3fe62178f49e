/*
 * Posts Wwise sound events on a game object, implemented by SceneAudioManager.
 */
using UnityEngine;

namespace ElleLia.Core.Audio.Logic
{
    public interface ISceneAudioManager
    {
        void Post(AK.Wwise.Event p_event, GameObject p_gameObject);
    }
}
