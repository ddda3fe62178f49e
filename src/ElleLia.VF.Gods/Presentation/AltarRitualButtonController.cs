/*
 * Drives the hover look of a ritual perform button by swapping the alpha of two frame canvas
 * groups, and reports pointer enter and exit to listeners as a bool. The frame swap is skipped
 * while the button is not interactable, but the event is still raised.
 */
using System;
using ElleLia.VF.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    public class AltarRitualButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private CanvasGroup _nonSelectedFrame;
        
        [SerializeField]
        private CanvasGroup _selectedFrame;

        [SerializeField]
        private Button _button;

        /// <summary>
        /// Raised with true on pointer enter and false on exit, after the frame update.
        /// </summary>
        public event Action<bool> OnPointerChangeAction;
        
        public CanvasGroup NonSelectedFrame => _nonSelectedFrame;
        
        public CanvasGroup SelectedFrame => _selectedFrame;

        public Button PerformButton => _button;

        public void ShowSelection()
        {
            // A non-interactable button keeps whatever frame alphas were set for its disabled
            // look.
            if (!PerformButton.interactable)
            {
                return;
            }

            _nonSelectedFrame.alpha = 0.0f;
            _selectedFrame.alpha = 1.0f;
        }
        
        public void HideSelection()
        {
            if (!PerformButton.interactable)
            {
                return;
            }

            _nonSelectedFrame.alpha = 1.0f;
            _selectedFrame.alpha = 0.0f;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowSelection();
            OnPointerChangeAction?.Invoke(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideSelection();
            OnPointerChangeAction?.Invoke(false);
        }
    }
}
