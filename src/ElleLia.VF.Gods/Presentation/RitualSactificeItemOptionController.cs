/*
 * Forwards pointer enter and exit on a sacrifice item icon as a bool event, and exposes the icon
 * and amount text to the code that builds the requirement rows.
 */
using System;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    public class RitualSactificeItemOptionController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Button _button;
        
        [SerializeField]
        private Image _icon;
        
        [SerializeField]
        private CanvasGroup _nonSelectedFrame;

        [SerializeField]
        private CanvasGroup _selectedFrame;
        
        [SerializeField]
        private TextMeshProUGUI _amountText;

        private bool _isSelected;

        public Image Icon => _icon;

        public TextMeshProUGUI AmountText => _amountText;

        /// <summary>
        /// Listeners receive true on enter and false on exit; RitualDetailsUiController and
        /// SacrificeElementController use it to toggle item tooltips.
        /// </summary>
        public event Action<bool> OnPointerChangeAction;
        public void OnPointerEnter(PointerEventData eventData)
        {
            OnPointerChangeAction?.Invoke(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnPointerChangeAction?.Invoke(false);
        }
    }
}
