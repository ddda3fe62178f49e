/*
 * Exposes the scene's custom tick event to its subscribers.
 */
using System;

namespace ElleLia.Core.Time.Logic
{
    public interface ITimeSceneManager
    {
        event Action OnCustomTick;
    }
}
