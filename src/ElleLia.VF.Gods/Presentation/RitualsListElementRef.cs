/*
 * Represents one ritual row in a list and manages its look through three pairs of canvas groups:
 * normal, selected and disabled, each with a matching points frame. Each state method sets one
 * pair visible and the other two hidden. Hovering shows or hides the selected look unless the row
 * is the pinned one. ToggleSelection is called on each row with the chosen row, so that one
 * selection is pinned. The row also carries the ritual data, running state and timer values that
 * RitualDetailsUiController reads, and it formats the ritual's duration as day and hour text.
 */
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// A class that represents a Ritual List UI elemenet.
    /// </summary>
    public class RitualsListElementRef : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// The text of the element.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI _text;
        
        /// <summary>
        /// Element's button.
        /// </summary>
        [SerializeField]
        private Button _button;

        /// <summary>
        /// Element's not selected frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _notSelectedGroup;
        
        /// <summary>
        /// Element's selected frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _selectedGroup;

        /// <summary>
        /// Element's disabled frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _disabledGroup;

        /// <summary>
        /// Element's not selected frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _notSelectedPointsFrame;
        
        /// <summary>
        /// Element's selected frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _selectedPointsFrame;

        /// <summary>
        /// Element's disabled frame.
        /// </summary>
        [SerializeField]
        private CanvasGroup _disabledPointsFrame;
        
        /// <summary>
        /// Element's image.
        /// </summary>
        [SerializeField]
        private Image _ritualElementImage;

        [SerializeField]
        private TextMeshProUGUI _favorPointsAmount;
        
        [SerializeField]
        private TextMeshProUGUI _duration;

        [SerializeField]
        private CanvasGroup _durationCanvasGroup;

        public RituralConfigSO Config { get; set; }
        
        public TextMeshProUGUI Text => _text;

        public Button Button => _button;

        public Image RitualElementImage => _ritualElementImage;
        
        public TextMeshProUGUI FavorPointsAmount => _favorPointsAmount;
        
        /// <summary>
        /// The rituals attached to the config.
        /// </summary>
        public AltarRitualData Data { get; set; }

        /// <summary>
        /// Set by ToggleSelection; while it is true, hover events do not change the look.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Marks the ritual as running; the details pane shows the timer while it is set.
        /// </summary>
        public bool IsOn { get; set; }

        /// <summary>
        /// Timer text and fill ratio, assigned elsewhere and copied into the details pane by
        /// TryUpdateTime.
        /// </summary>
        public string DurationString { get; set; }

        public float DurationBarFill { get; set; }
        
        public void ShowSelection(bool p_isForced = false)
        {
            // Non-interactable rows keep their look, and a pinned row ignores unforced calls such
            // as hover.
            if (!Button.interactable || (!p_isForced && IsSelected))
            {
                return;
            }

            ToggleNonSelectedGroup(false);
            ToggleSelectedGroup(true);
            ToggleDisabledGroup(false);
        }
        
        public void HideSelection(bool p_isForced = false)
        {
            if (!Button.interactable || (!p_isForced && IsSelected))
            {
                return;
            }
        
            ToggleNonSelectedGroup(true);
            ToggleSelectedGroup(false);
            ToggleDisabledGroup(false);
        }

        /// <summary>
        /// Skips the interactable and selection checks, so it applies in every case.
        /// </summary>
        public void ShowDisabledState()
        {
            ToggleNonSelectedGroup(false);
            ToggleSelectedGroup(false);
            ToggleDisabledGroup(true);
        }

        public void ToggleSelection(RitualsListElementRef p_listElement)
        {
            // Called on every row with the chosen one: other rows are unpinned and forced back to
            // normal, and the chosen row is pinned and forced to selected.
            if (p_listElement != this)
            {
                IsSelected = false;
                HideSelection(true);
                return;
            }

            IsSelected = true;
            ShowSelection(true);
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowSelection(false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideSelection(false);
        }

        private void ToggleNonSelectedGroup(bool p_isActivated)
        {
            // Each toggle sets the row frame and its points frame together.
            _notSelectedGroup.alpha = p_isActivated ? 1.0f : 0.0f;
            _notSelectedPointsFrame.alpha = p_isActivated ? 1.0f : 0.0f;
        }

        private void ToggleSelectedGroup(bool p_isActivated)
        {
            _selectedGroup.alpha = p_isActivated ? 1.0f : 0.0f;
            _selectedPointsFrame.alpha = p_isActivated ? 1.0f : 0.0f;
        }

        private void ToggleDisabledGroup(bool p_isActivated)
        {
            _disabledGroup.alpha = p_isActivated ? 1.0f : 0.0f;
            _disabledPointsFrame.alpha = p_isActivated ? 1.0f : 0.0f;
        }

        public void SetDurationEffect(AltarObjectManager p_manager, GodDefinitionSO p_currentGod, LocalizedString p_daysLocalizedString, LocalizedString p_hoursLocalizedString)
        {
            // For example, 50 total hours give 2 days and 2 hours, and 24 give 1 day with no hour
            // part. 5 hours give only the hour part, with a leading space.
            int hoursFullCount = p_manager.GetTotalHours(Config, p_currentGod);
            int days = hoursFullCount / 24;
            int hours = hoursFullCount % 24;
            _duration.text = "";

            if (days > 0)
            {
                // Each localized string serves as a format with the count as its first argument; a
                // total of zero leaves the text empty.
                _duration.text += string.Format(p_daysLocalizedString.GetLocalizedString(), days);
            }

            if (hours > 0)
            {
                _duration.text += " " + string.Format(p_hoursLocalizedString.GetLocalizedString(), hours);
            }
        }
    }
}
