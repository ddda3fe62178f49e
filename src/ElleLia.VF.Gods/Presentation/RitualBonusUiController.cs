/*
 * Exposes the text field of one ritual bonus row so that callers can fill it with an effect's
 * description.
 */
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Gods.Presentation
{
    public class RitualBonusUiController : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _bonusText;
        
        public TextMeshProUGUI BonusText => _bonusText;
    }
}
