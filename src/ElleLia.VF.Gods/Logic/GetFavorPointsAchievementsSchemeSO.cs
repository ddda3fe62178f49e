/*
 * Asset that creates a favor-points achievement controller and passes it the favor threshold set
 * in the inspector, which every god must reach.
 */
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    [CreateAssetMenu(menuName = "Schemes/Gods/Get Favor Points Achievement")]
    public class GetFavorPointsAchievementsSchemeSO : AchievementSchemeSO
    {
        [SerializeField] 
        private int _requiredFavorPoints;
        
        protected override AchievementController OnCreateController(AchievementControllerArgs p_args) => new GetFavorPointsAchievementController(p_args, _requiredFavorPoints);
    }
}
