using System;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>
    /// Bundles what a controller gets at creation: the scene container and the action that unlocks
    /// its achievement.
    /// </summary>
    public class AchievementControllerArgs
    {
        public AchievementControllerArgs(ISceneContainer p_container, Action p_unlock)
        {
            Container = p_container;
            Unlock = p_unlock;
        }

        public ISceneContainer Container { get; }

        /// <summary>Records the achievement as unlocked.</summary>
        public Action Unlock { get; }
    }
}
