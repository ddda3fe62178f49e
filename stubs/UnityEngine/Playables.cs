// Stand-in for the Unity engine (UnityEngine.Playables): a director that plays an asset and raises `stopped`
// once the host's frame steps (Tick) have run through the asset's duration.
using System;

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;
    }

    public class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; private set; }

        public double time { get; private set; }

        public bool isPlaying { get; private set; }

        public void Play(PlayableAsset p_asset)
        {
            playableAsset = p_asset;
            time = 0;
            isPlaying = true;
        }

        /// <summary>The host's frame step.</summary>
        public void Tick(float p_deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }

            time += p_deltaTime;
            if (time >= playableAsset.duration)
            {
                isPlaying = false;
                stopped?.Invoke(this);
            }
        }
    }
}
