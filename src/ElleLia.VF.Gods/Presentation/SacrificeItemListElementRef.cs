/*
 * UI row for one sacrifice item that shows its icon, its name and a "value/max" counter. The plus
 * and minus steps keep the counter between 0 and the maximum. The buttons are exposed but not
 * subscribed here; Enable and Disable switch both buttons together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    using Items.Data;

    public class SacrificeItemListElementRef : MonoBehaviour
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private Button _plusButton;
        [SerializeField] private Button _minusButton;
        [SerializeField] private TextMeshProUGUI _valueText;

        private int _maxValue;
        private int _value;

        internal Item Item { get; private set; }

        public Button PlusButton
        {
            get => _plusButton;
        }

        public Button MinusButton
        {
            get => _minusButton;
        }

        public int Value
        {
            get => _value;
        }

        /// <summary>
        /// Replaces the item and maximum and redraws the counter; the current count is left
        /// unchanged.
        /// </summary>
        internal void UpdateValues(Item p_item, int p_maxValue)
        {
            Item = p_item;

            _maxValue = p_maxValue;
            _iconImage.sprite = p_item.Icon;
            _nameText.text = p_item.Name;

            UpdateValue();
        }

        internal void IncreaseCounter()
        {
            var value = _value + 1;
            // With max 3 and value 3, the next value would be 4, so the method returns and the
            // text stays "3/3".
            if (value > _maxValue) return;
            _value = value;

            UpdateValue();
        }

        internal void DecreaseCounter()
        {
            var value = _value - 1;
            // The floor is zero, so at 0 a decrease does nothing.
            if (value < 0) return;
            _value = value;

            UpdateValue();
        }


        internal void Enable()
        {
            ToggleButtons(true);
        }

        internal void Disable()
        {
            ToggleButtons(false);
        }

        private void UpdateValue()
        {
            // For example, a count of 2 with a maximum of 5 shows "2/5".
            _valueText.text = $"{_value}/{_maxValue}";
        }

        private void ToggleButtons(bool p_flag)
        {
            _plusButton.interactable = p_flag;
            _minusButton.interactable = p_flag;
        }
    }
}
