using ElleLia.VF.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// The tab highlight follows the pointer except on the active tab. The active tab stays
    /// highlighted until another tab is selected.
    /// </summary>
    public class AltarTabButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Button _button;
        
        /// <summary>
        /// The image that represents the unselected state.
        /// </summary>
        [SerializeField]
        private CanvasGroup _nonSelectedImage;

        /// <summary>
        /// The image that represents the selected state.
        /// </summary>
        [SerializeField]
        private CanvasGroup _selectedImage;

        /// <summary>
        /// Determines whether this element is selected as the active tab.
        /// </summary>
        private bool _isSelected;

        public Button Button => _button;

        public void SelectButton(AltarTabButtonController p_tabController)
        {
            // Every tab is given the chosen tab. Only the matching one marks itself selected, and
            // the rest clear their flag.
            _isSelected = p_tabController == this;
            // This call is forced because _isSelected was just set. Without forcing, the newly
            // selected tab would return early and keep its old look.
            ToggleSelection(_isSelected, true);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ToggleSelection(true, false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ToggleSelection(false, false);
        }

        private void ToggleSelection(bool p_flag, bool p_isForce = false)
        {
            // Hover is ignored on the active tab, so the pointer leaving it does not dim it.
            if (_isSelected && !p_isForce)
            {
                return;
            }
            
            _nonSelectedImage.alpha = p_flag ? 0.0f : 1.0f;
            _selectedImage.alpha = p_flag ? 1.0f : 0.0f;
        }
    }
}
