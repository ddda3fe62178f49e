/*
 * Sets up one ritual row with its sacrifice item icons, checks whether the ritual can be performed
 * with the current inventory and the god's favor points, and shows the favor points the ritual
 * adds. InitializeElement must run before use. It stores the collaborators, looks up the points
 * frame and text by name, builds the requirement rows and subscribes to the perform button's hover
 * event. Hovering the button raises OnToggleAdditionalPoints with the ritual's first effect when
 * that effect is a FavorPointsEffect. In every other case, and on pointer exit, it raises the
 * event with null.
 */
using System;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// A class that manages a collection of UI elements representing a sacrifice of the player.
    /// </summary>
    public partial class SacrificeElementController : MonoBehaviour
    {
        /// <summary>
        /// Contains the alpha value of the sacrifice UI elements when unselected or when
        /// on points bar if 1 sacrifice is missing so we can see why that sacrifice is unselectable
        /// </summary>
        private const float DISABLED_ALPHA = 0.4f;
        
        /// <summary>
        /// Null means no points preview should be shown; otherwise the argument is the effect whose
        /// points are to be previewed.
        /// </summary>
        public event Action<FavorPointsEffect> OnToggleAdditionalPoints; 
        
        /// <summary>
        /// The UI controller used to manage the performance of the ritual element.
        /// </summary>
        [SerializeField]
        private RitualsListElementRef _listElement;
        
        /// <summary>
        /// The UI element used to fill sacrifices.
        /// </summary>
        [SerializeField]
        private UiElement _mainElement;

        [SerializeField]
        private AltarRitualButtonController _performButtonController;

        /// <summary>
        /// The Inventory manager used to count and remove items which are used in rituals.
        /// </summary>
        private IInventoryObjectManager _inventoryManager;

        /// <summary>
        /// The data representing the sacrifices required to perform the ritual.
        /// </summary>
        private RituralConfigSO _config;
        
        private CanvasGroup _pointsFrameGroup;

        private TextMeshProUGUI _pointsAmount;

        private GodDefinitionSO _currentGod;

        private IGodsSceneManager _godsManager;

        private AltarRitualUiController _uiController;
        
        public AltarRitualButtonController PerformButtonController => _performButtonController;

        public void InitializeElement(IInventoryObjectManager p_inventoryManager, RituralConfigSO p_config, RitualsListElementRef p_listElement, AltarRitualUiController p_uiController, IGodsSceneManager p_godsManager, GodDefinitionSO p_currentGodDefinition)
        {
            _inventoryManager = p_inventoryManager;
            _uiController = p_uiController;
            // Stays disabled until CreateRequirementElements finds every requirement met.
            _performButtonController.PerformButton.interactable = false;
            _config = p_config;
            // Replaces the serialized reference with the row passed in.
            _listElement = p_listElement;
            _godsManager = p_godsManager;
            _currentGod = p_currentGodDefinition;
            _pointsFrameGroup = _mainElement.GetReference<CanvasGroup>("Points_Frame");
            _pointsAmount = _mainElement.GetReference<TextMeshProUGUI>("Points_Added");
            
            CreateRequirementElements();

            // Removing the handler first keeps a single subscription if InitializeElement runs
            // again on the same object.
            PerformButtonController.OnPointerChangeAction -= InvokeToggleAdditionalPoints;
            PerformButtonController.OnPointerChangeAction += InvokeToggleAdditionalPoints;
        }

        private void InvokeToggleAdditionalPoints(bool p_isShown)
        {
            if (!p_isShown)
            {
                OnToggleAdditionalPoints?.Invoke(null);
            }
            else
            {
                // Only the first effect is checked; an empty effect list and a first effect of
                // another type both send null.
                if (_config.RitualsEffects.Length > 0)
                {
                    if (_config.RitualsEffects[0] is FavorPointsEffect pointsEffect)
                    {
                        OnToggleAdditionalPoints?.Invoke(pointsEffect);
                    }
                    else
                    {
                        OnToggleAdditionalPoints?.Invoke(null);
                    }   
                }
                else
                {
                    OnToggleAdditionalPoints?.Invoke(null);
                }
            }
            
        }

        /// <summary>
        /// Shows +N from the first effect's additional points. The frame is at full alpha when the
        /// ritual can be performed and at DISABLED_ALPHA when it cannot, so the points stay visible
        /// while the row looks unavailable. Without a leading FavorPointsEffect, the frame is
        /// hidden and its text cleared.
        /// </summary>
        private void SetupAddedPointsElement(bool p_isToggledOn)
        {
            if (_config.RitualsEffects.Length > 0)
            {
                if (_config.RitualsEffects[0] is FavorPointsEffect pointsEffect)
                {
                    _pointsAmount.text = $"+{pointsEffect.GetAdditionalPoints()}";
                    _pointsFrameGroup.alpha = p_isToggledOn ? 1f : DISABLED_ALPHA;
                }
                else
                {
                    _pointsAmount.text = "";
                    _pointsFrameGroup.alpha = 0f;
                }
            }
            else
            {
                _pointsAmount.text = "";
                _pointsFrameGroup.alpha = 0f;
            }
        }

        private void CreateRequirementElements()
        {
            _mainElement.DestroyAllRuntimeElements();
            bool canBePerformed = true;
            
            //Genius. The RituralConfigSO has a 2D array even tho it is basically a 1D array. WHY?! WHY?!
            for (int i = 0; i < _config.SacrificeItems.GetLength(1); i++)
            {
                // Reads only row 0 of the 2D array, one column per item; null slots add no icon.
                var item = _config.SacrificeItems[0, i];
    
                if (item == null)
                {
                    continue;
                }
                
                var runtimeElement = _mainElement.AddRuntimeElement();
                var sacrificeElement = runtimeElement.GetComponent<RitualSactificeItemOptionController>();
                var itemAmount = _inventoryManager.GetItemAmount(item.Item);
                sacrificeElement.Icon.sprite = item.Item.Data.Icon;

                // Each new runtime element gets one handler that toggles the tooltip for its own
                // item.
                sacrificeElement.OnPointerChangeAction += value =>
                {
                    _uiController.ToggleTooltip(value, item.Item);
                };
                
                // Any shortfall disables the ritual; for example, 2 owned of 4 required shows 2/4
                // in red.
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

            // Having fewer favor points than required also disables it; an equal amount passes.
            if (_config.RequiredFavorPoints > _godsManager.GetFavorPoints(_currentGod))
            {
                canBePerformed = false;
            }
            
            _performButtonController.PerformButton.interactable = canBePerformed;
            _performButtonController.SelectedFrame.alpha = 0f;
            _performButtonController.NonSelectedFrame.alpha = canBePerformed ? 1.0f : DISABLED_ALPHA;

            // A ritual that cannot be performed shows the row's disabled frames. Otherwise
            // HideSelection(true) resets the row to its normal look, overriding hover and pinned
            // state, unless the row's own button is not interactable.
            if (!canBePerformed)
            {
                _listElement.ShowDisabledState();
                SetupAddedPointsElement(false);
            }
            else
            {
                _listElement.HideSelection(true);
                SetupAddedPointsElement(true);
            }
        }
    }
}
