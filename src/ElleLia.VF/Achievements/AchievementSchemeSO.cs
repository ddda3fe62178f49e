using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Achievements.Data
{
    /// <summary>An achievement, which makes the controller that unlocks it.</summary>
    public abstract class AchievementSchemeSO : ScriptableObject
    {
        public AchievementController CreateController(AchievementControllerArgs p_args) => OnCreateController(p_args);

        protected abstract AchievementController OnCreateController(AchievementControllerArgs p_args);
    }
}
