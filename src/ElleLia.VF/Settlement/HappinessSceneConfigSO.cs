using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Happiness Scene Config")]
    public class HappinessSceneConfigSO : ScriptableObject
    {
        [SerializeField]
        private int _baseHappiness = 50;

        [SerializeField]
        private int _faithModifierAtNoFavor = -10;

        [SerializeField]
        private int _faithModifierAtFullFavor = 10;

        public int BaseHappiness => _baseHappiness;

        /// <summary>The faith percentage mapped linearly between the two modifiers; with no alive settler there is nothing to modify.</summary>
        public int GetFaithModifier(int p_aliveSettlers, int p_favourPercent)
        {
            if (p_aliveSettlers <= 0)
            {
                return 0;
            }

            return Mathf.RoundToInt(_faithModifierAtNoFavor + (_faithModifierAtFullFavor - _faithModifierAtNoFavor) * Mathf.Clamp(p_favourPercent, 0, 100) / 100f);
        }
    }
}
