/*
 * Shows the details pane for one selected ritual: its name, description and image, the sacrifice
 * items with owned versus required counts, and the bonus rows. InitializeElement must be called
 * before anything else, because it stores the managers and looks up the pane's named references.
 * ShowDetails fills the pane from the ritual data and the list element. It shows either the
 * running timer or the perform button, depending on the list element's IsOn flag. TryUpdateTime
 * refreshes the timer from that list element, and HideDetails clears the current selection.
 */
using ElleLia.Core.UI.Data;
using ElleLia.VF.Gods.Data;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.UI;
using ElleLia.VF.Gods.Logic;

namespace ElleLia.VF.Gods.Presentation
{
    internal partial class RitualDetailsUiController : MonoBehaviour
    {
        /// <summary>
        /// Alpha of the perform button's non-selected frame when the ritual cannot be performed.
        /// </summary>
        private const float DISABLED_ALPHA = 0.4f;

        /// <summary>
        /// True between ShowDetails and HideDetails.
        /// </summary>
        public bool IsDetailsElementVisible { get; private set; } = false;
        
        [SerializeField]
        private UiElement _mainElement;
        
        [SerializeField]
        private UiElement _bonusesElement;

        private IInventoryObjectManager _inventoryManager;

        private Image _ritualImage;
        
        private TextMeshProUGUI _ritualDesc;
        
        private TextMeshProUGUI _ritualName;
        
        private AltarRitualButtonController _performButtonController;
        
        private Image _remainingTimeBar;
        
        private TextMeshProUGUI _duration;
        
        private CanvasGroup _durationBarGroup;
        
        private CanvasGroup _performButtonGroup;
        
        private CanvasGroup _mainGroup;

        private AltarRitualData _currentData;

        private RitualsListElementRef _currentListElement;
        
        private GodDefinitionSO _currentGod;

        private IGodsSceneManager _godsManager;

        private AltarRitualUiController _uiController;
        
        public UiElement MainElement => _mainElement;

        public AltarRitualButtonController PerformButtonController => _performButtonController;

        public void InitializeElement(IInventoryObjectManager p_inventoryManager, AltarRitualUiController p_uiController, IGodsSceneManager p_godsManager)
        {
            _inventoryManager = p_inventoryManager;
            _uiController = p_uiController;
            _godsManager = p_godsManager;

            _ritualDesc = _mainElement.GetReference<TextMeshProUGUI>("Ritual_Desc");
            _ritualName = _mainElement.GetReference<TextMeshProUGUI>("Ritual_Name");
            _ritualImage = _mainElement.GetReference<Image>("Ritual_Background");
            _remainingTimeBar = _mainElement.GetReference<Image>("Duration_Fill");
            _performButtonController = _mainElement.GetReference<AltarRitualButtonController>("Perform_Button_Controller");
            _duration = _mainElement.GetReference<TextMeshProUGUI>("Duration");
            _durationBarGroup = _mainElement.GetReference<CanvasGroup>("Duration_Bar_Group");
            _performButtonGroup = _mainElement.GetReference<CanvasGroup>("Perform_Button_Group");
            _mainGroup = _mainElement.GetReference<CanvasGroup>("Group");
            // Starts disabled; only CreateRequirementElements, reached through ShowDetails,
            // enables it when every requirement is met.
            _performButtonController.PerformButton.interactable = false;
        }

        public void ShowDetails(AltarRitualData p_ritualData, RitualsListElementRef p_listElement, GodDefinitionSO p_currentGodDefinition)
        {
            _ritualName.SetText(p_ritualData.Config.Name);
            _ritualDesc.SetText(p_ritualData.Config.Desc);
            _ritualImage.sprite = p_ritualData.Config.RitualImage;
            _currentData = p_ritualData;
            _currentListElement = p_listElement;
            _currentGod = p_currentGodDefinition;
            IsDetailsElementVisible = true;

            // IsOn means the ritual is running, so the duration bar is shown and only it receives
            // raycasts, which keeps the hidden perform button from being clicked. The text stays
            // blank until TryUpdateTime fills it.
            if (p_listElement.IsOn)
            {
                _duration.SetText("");
                _durationBarGroup.alpha = 1.0f;
                _performButtonGroup.alpha = 0.0f;
                _durationBarGroup.blocksRaycasts = true;
                _performButtonGroup.blocksRaycasts = false;
            }
            else
            {
                _durationBarGroup.alpha = 0.0f;
                _performButtonGroup.alpha = 1.0f;
                _durationBarGroup.blocksRaycasts = false;
                _performButtonGroup.blocksRaycasts = true;
            }

            // Requirements are rebuilt on every show, so the counts reflect the inventory and
            // favor points at this moment.
            CreateRequirementElements();
            CreateBonusElements();
            _mainGroup.alpha = 1.0f;
        }

        public void HideDetails()
        {
            IsDetailsElementVisible = false;
            _mainGroup.alpha = 0.0f;
            // TryUpdateTime reads _currentListElement, so it needs ShowDetails to have run since
            // the last HideDetails.
            _currentData = null;
            _currentListElement = null;
        }

        public void TryUpdateTime()
        {
            // When the ritual is no longer running, the pane switches back to the perform button
            // view. The raycast flag records which view is active, so the swap happens only once.
            if (!_currentListElement.IsOn)
            {
                if (_performButtonGroup.blocksRaycasts == false)
                {
                    _durationBarGroup.alpha = 0.0f;
                    _performButtonGroup.alpha = 1.0f;
                    _durationBarGroup.blocksRaycasts = false;
                    _performButtonGroup.blocksRaycasts = true;
                }
                
                return;
            }

            // The list element holds the timer text and fill ratio already computed; this only
            // copies them.
            _duration.SetText(_currentListElement.DurationString);
            _remainingTimeBar.fillAmount = _currentListElement.DurationBarFill;
        }

        private void CreateRequirementElements()
        {
            // Removes the rows of the previous ritual before new ones are added.
            _mainElement.DestroyAllRuntimeElements();
            bool canBePerformed = true;
            
            //Genius. The RituralConfigSO has a 2D array even tho it is basically a 1D array. WHY?! WHY?!
            for (int i = 0; i < _currentData.Config.SacrificeItems.GetLength(1); i++)
            {
                // Only the first row of the 2D array is read, and GetLength(1) gives its column
                // count; null slots add no row.
                var item = _currentData.Config.SacrificeItems[0, i];
    
                if (item == null)
                {
                    continue;
                }
                
                var runtimeElement = _mainElement.AddRuntimeElement();
                var sacrificeElement = runtimeElement.GetComponent<RitualSactificeItemOptionController>();
                var itemAmount = _inventoryManager.GetItemAmount(item.Item);
                sacrificeElement.Icon.sprite = item.Item.Data.Icon;

                // Hovering a sacrifice icon shows or hides that item's tooltip through the ritual
                // UI controller.
                sacrificeElement.OnPointerChangeAction += value =>
                {
                    _uiController.ToggleTooltip(value, item.Item);
                };
                
                // One short item is enough to disable performing. For example, owning 3 of 5 shows
                // 3/5 in red, and owning 5 of 5 shows 5/5 in green.
                if (itemAmount < item.RequiredAmount)
                {
                    canBePerformed = false;
                    sacrificeElement.AmountText.text = $"<color=red>{itemAmount}/{item.RequiredAmount}</color>";
                }
                else
                {
                    sacrificeElement.AmountText.text = $"<color=green>{itemAmount}/{item.RequiredAmount}</color>";
                }
            }

            // The god's current favor points must reach the required amount; an equal amount is
            // enough.
            if (_currentData.Config.RequiredFavorPoints > _godsManager.GetFavorPoints(_currentGod))
            {
                canBePerformed = false;
            }
            
            // Rebuilds the layout now, so the newly added rows are positioned this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_mainElement.Transform);
            _performButtonController.PerformButton.interactable = canBePerformed;
            // Resets the hover state: an enabled button shows its normal frame at full alpha, and
            // a disabled one shows it at DISABLED_ALPHA.
            _performButtonController.SelectedFrame.alpha = 0f;
            _performButtonController.NonSelectedFrame.alpha = canBePerformed ? 1.0f : DISABLED_ALPHA;
        }

        private void CreateBonusElements()
        {
            // Clears the previous bonus rows, then adds one row per ritual effect with its
            // localized text.
            _bonusesElement.DestroyAllRuntimeElements();
            
            foreach (var ritualsEffect in _currentData.Config.RitualsEffects)
            {
                var runtimeElement = _bonusesElement.AddRuntimeElement();
                var bonusElement = runtimeElement.GetComponent<RitualBonusUiController>();
                bonusElement.BonusText.text = ritualsEffect.GetLocalizedEffectText();
            }
        }
    }
}
