// Stand-in for Unity Timeline (UnityEngine.Timeline): a timeline is a playable asset of a set duration.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        public double fixedDuration;

        public override double duration => fixedDuration;
    }
}
