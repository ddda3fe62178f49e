/*
 * Runs the altar panel for one chosen god. SetGod fills the header and opens the sacrifices tab.
 * Each tab rebuilds a shared list of rows from the manager's sacrifice or ritual data, keeping
 * entries with no god or the current god. Row buttons are enabled by comparing the god's favor
 * points with each row's requirement, and favor changes re-check them. Performing an offering
 * removes its items from the inventory, then hides the panel until the manager's animation-end
 * event applies the effect and rebuilds the tab. OnStart, SetAltarManager and
 * SetupLocalizedStrings must run before SetGod.
 */
using System;
using System.Collections.Generic;
using AK.Wwise;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Camera.Data;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    public partial class AltarRitualUiController : PanelController
    {
        /// <summary>
        /// Every built row subscribes its ToggleSelection here, so raising it with the chosen row
        /// lets each row update its own highlight.
        /// </summary>
        private event Action<RitualsListElementRef> OnListElementSelected;
        public event Action OnRequestChangeGod;

        /// <summary>
        /// Bars and the "x/100" text divide by this value; for example, 35 points fill 0.35 of the
        /// bar.
        /// </summary>
        private const int MAX_FAVOR_POINTS = 100;

        private readonly AltarRitualUiPanelSFXCollection _sfxCollection;
        private readonly ISceneAudioManager _audioManager;
        private readonly ICameraSceneManager _cameraManager;
        private readonly IGodsSceneManager _godsManager;
        private readonly IRitualsSceneManager _ritualsSceneManager;
        private readonly DateTime.Logic.IDateTimeSceneManager _dateTimeManager;
        private readonly List<RitualsListElementRef> _ritualElementsList = new List<RitualsListElementRef>();
        /// <summary>
        /// Pairs each row with its required favor points, so RefreshRitualsList can re-check
        /// enablement when points change.
        /// </summary>
        private readonly List<(int, RitualsListElementRef)> _ritualsListElementsWithRequirements = new List<(int, RitualsListElementRef)>();

        private Button _changeGodButton;
        private Image _godIcon;
        private Image _godFavorPointsBar;
        private Image _addedFavorPoints;
        private TextMeshProUGUI _godName;
        private TextMeshProUGUI _godDesc;
        private TextMeshProUGUI _favorPoints;
        private CanvasGroup _ritualsGroup;
        private CanvasGroup _sacrificesGroup;
        private AltarTabButtonController _sacrificesTabController;
        private AltarTabButtonController _ritualsTabController;
        private RitualDetailsUiController _detailsController;
        private IInventoryObjectManager _inventoryManager;
        private Tooltip _itemInfoTooltip;
        private LocalizedString _daysLocalizedString;
        private LocalizedString _hoursLocalizedString;
        private int _currentFavorPoints;
        private GodDefinitionSO _currentGod;
        /// <summary>
        /// One tweener is shared by the main bar tween and the added-points tween, so starting
        /// either kills the other.
        /// </summary>
        private Tweener _favorBarTweener;
        /// <summary>
        /// True from PerformButtonHandler until the animation-end handler runs; while it is set,
        /// CanClosePanel returns false.
        /// </summary>
        private bool _waitingForAnimationEnd;
        private AltarObjectManager _manager;
        private AltarRitualData _currentData;
        /// <summary>
        /// Decides which tab SelectListByCurrentType rebuilds and is passed to SetAsPerformed after
        /// an offering.
        /// </summary>
        private SelectedOfferingType _currentType;

        public AltarRitualUiController(ref PanelControllerBaseData p_baseData, AltarRitualUiPanelSFXCollection p_sfxCollection) : base(ref p_baseData)
        {
            _sfxCollection = p_sfxCollection;
            _audioManager = SceneContainer.GetElement<ISceneAudioManager>(true);
            _cameraManager = SceneContainer.GetElement<ICameraSceneManager>(true);
            _godsManager = SceneContainer.GetElement<IGodsSceneManager>(true);
            _ritualsSceneManager = SceneContainer.GetElement<IRitualsSceneManager>(true);
            _dateTimeManager = SceneContainer.GetElement<DateTime.Logic.IDateTimeSceneManager>(true);
        }
        
        public override void OnStart()
        {
            base.OnStart();
            
            _changeGodButton = PanelReferences.PanelElements[1].GetReference<Button>("ChangeGodButton");
            _changeGodButton.onClick.AddListener(() =>
            {
                OnRequestChangeGod?.Invoke();
                _audioManager.Post(_sfxCollection.SelectButtonSFX, _cameraManager.Camera.gameObject);
            });

            _godIcon = PanelReferences.PanelElements[1].GetReference<Image>("God Icon");
            _godFavorPointsBar = PanelReferences.PanelElements[1].GetReference<Image>("God Favor Points Bar");
            _godName = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("God_Name");
            _godDesc = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("God_Desc");
            _favorPoints = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Favor_Points");
            _addedFavorPoints = PanelReferences.PanelElements[1].GetReference<Image>("Added_Favor_Points");

            _ritualsGroup = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Rituals_Group");
            _sacrificesGroup = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Sacrifices_Group");

            _sacrificesTabController = PanelReferences.PanelElements[4].GetReference<AltarTabButtonController>("Sacrifices_Button");
            _ritualsTabController = PanelReferences.PanelElements[4].GetReference<AltarTabButtonController>("Rituals_Button");

            _detailsController = PanelReferences.PanelElements[5].GetReference<RitualDetailsUiController>("Details_Controller");
            _inventoryManager = SceneContainer.Project.Player.GetElement<IInventoryObjectManager>(true);
            // The details controller gets this panel and the managers so its sacrifice and tooltip
            // logic can call back into them.
            _detailsController.InitializeElement(_inventoryManager, this, _godsManager);
            _itemInfoTooltip = Tooltips["Hovered_Item_Info (Tooltip)"];
        }

        public void SetupLocalizedStrings(LocalizedString p_daysLocalizedString, LocalizedString p_hoursLocalizedString)
        {
            _daysLocalizedString = p_daysLocalizedString;
            _hoursLocalizedString = p_hoursLocalizedString;
        }

        public override void PreActivationLogic()
        {
            base.PreActivationLogic();
            
            // Tab listeners are added on every activation and removed in DeactivationLogic, which
            // keeps one listener per tab across repeated opens.
            _sacrificesTabController.Button.onClick.AddListener(() =>
            {
                SelectSacrifices();
                _audioManager.Post(_sfxCollection.SelectButtonSFX, _cameraManager.Camera.gameObject);
            });
            _ritualsTabController.Button.onClick.AddListener(() =>
            {
                SelectRituals();
                _audioManager.Post(_sfxCollection.SelectButtonSFX, _cameraManager.Camera.gameObject);
            });
            _itemInfoTooltip.HideTooltip();
        }

        public override void DeactivationLogic()
        {
            base.DeactivationLogic();
            // The favor handler is subscribed in LoadInitialState; removing it here stops a hidden
            // panel from reacting to favor changes.
            _godsManager.OnChangedFavorPoints -= OnChangeFavorPointsHandler;
            _sacrificesTabController.Button.onClick.RemoveAllListeners();
            _ritualsTabController.Button.onClick.RemoveAllListeners();
            _itemInfoTooltip.HideTooltip();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            foreach (RitualsListElementRef element in _ritualElementsList)
            {
                // A row counts as active only while its config is a key in the active effects
                // table; otherwise it is switched off.
                if (_ritualsSceneManager.ActiveRitualsEffectsWithEndMinute.TryGetValue(element.Config, out RitualData data))
                {
                    element.IsOn = true;
                    
                    // Example: 1,530 minutes left gives totalHours 25, so days 1 and hours 1; the
                    // leftover 30 minutes then round hours up to 2.
                    ulong totalHours = (data.EndMinute - _dateTimeManager.Day.TotalGameMinutes) / 60UL;
                    ulong days = totalHours / 24UL;
                    ulong hours = totalHours % 24UL;
                    
                    // A partial hour rounds up. Example: 1,410 minutes gives 23 hours with 30
                    // minutes left over, which becomes 1 day and 0 hours.
                    if ((data.EndMinute - _dateTimeManager.Day.TotalGameMinutes) % 60UL > 0)
                    {
                        if (hours >= 23)
                        {
                            days++;
                            hours = 0;
                        }
                        else
                        {
                            // Here hours is at most 22, so the clamp leaves the value as hours +
                            // 1, in the range 1 to 23.
                            hours = Math.Clamp(hours + 1, 1UL, 23UL);
                        }
                    }

                    // The localized strings are used as format patterns with the count as
                    // argument. Each part is emitted only when nonzero, and the hours part starts
                    // with a space.
                    element.DurationString =
                        (days > 0 ? $"{string.Format(_daysLocalizedString.GetLocalizedString(), days) ?? ""}" : "") +
                        (hours > 0 ? $" {string.Format(_hoursLocalizedString.GetLocalizedString(), hours)}" : "");

                    // The bar uses the truncated totalHours, not the rounded-up hours shown in the
                    // text.
                    element.DurationBarFill = (float)totalHours / data.TotalHours;
                }
                else
                {
                    element.IsOn = false;
                }
            }
           
            // The details timer only needs refreshing while the details element is on screen.
            if (!_detailsController.IsDetailsElementVisible)
            {
                return;
            }
            
            _detailsController.TryUpdateTime();
        }

        /// <summary>
        /// Reads the points of the current god, whatever god the event passes in.
        /// </summary>
        public void OnChangeFavorPointsHandler(GodDefinitionSO p_god)
        {
            _currentFavorPoints = _godsManager.GetFavorPoints(_currentGod);

            // Killing the running tween first stops two tweens from writing fillAmount at once.
            _favorBarTweener?.Kill();
            _favorBarTweener = DOTween.To(() => _godFavorPointsBar.fillAmount, value => _godFavorPointsBar.fillAmount = value,
                _currentFavorPoints / (float)MAX_FAVOR_POINTS, 0.2f).SetEase(Ease.OutQuad).Play();
            _favorPoints.text = $"<color=#FF991F>{_currentFavorPoints}</color>/{MAX_FAVOR_POINTS}";
            // After the header, row enablement is re-checked against the new point total.
            RefreshRitualsList();
        }

        public bool CanClosePanel()
        {
            if (_waitingForAnimationEnd)
            {
                return false;
            }

            return true;
        }

        public void SetAltarManager(AltarObjectManager p_manager)
        {
            _manager = p_manager;
        }

        /// <summary>
        /// The bar is set directly without a tween. SelectSacrifices then rebuilds the list for
        /// this god, so _manager must already be set.
        /// </summary>
        public void SetGod(GodDefinitionSO p_god)
        {
            _currentGod = p_god;
            _godIcon.sprite = p_god.Icon;
            _godName.text = p_god.Name;
            _godDesc.text = p_god.Description;
            _godFavorPointsBar.fillAmount = _godsManager.GetFavorPoints(p_god) / (float)MAX_FAVOR_POINTS;
            SetupTooltip();
            SelectSacrifices();
        }
        
        private void SelectSacrifices()
        {
            // Switching tabs drops any selected offering.
            _currentData = null;
            LoadInitialState();
            CreateList(_manager.SacrificesData, PanelReferences.PanelElements[2], p_hasDuration: false);
            _currentType = SelectedOfferingType.Sacrifice;
            // The tab controllers update their highlight. Alpha and blocksRaycasts are then set
            // together so the hidden group neither shows nor takes clicks.
            ToggleButtonSelection(_sacrificesTabController);
            SetupSacrifices();
            _ritualsGroup.alpha = 0;
            _sacrificesGroup.alpha = 1;
            _ritualsGroup.blocksRaycasts = false;
            _sacrificesGroup.blocksRaycasts = true;
        }

        /// <summary>
        /// With p_resetData false, _currentData survives the rebuild, so SelectListByCurrentType
        /// can reselect the same ritual.
        /// </summary>
        private void SelectRituals(bool p_resetData = true)
        {
            if (p_resetData)
            {
                _currentData = null;
            }

            LoadInitialState();
            CreateList(_manager.RitualsData, PanelReferences.PanelElements[3], p_hasDuration: true);
            _currentType = SelectedOfferingType.Ritual;
            ToggleButtonSelection(_ritualsTabController);
            _ritualsGroup.alpha = 1;
            _sacrificesGroup.alpha = 0;
            _ritualsGroup.blocksRaycasts = true;
            _sacrificesGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// Both tab controllers receive the chosen one, so each can set its own selected or
        /// unselected look.
        /// </summary>
        private void ToggleButtonSelection(AltarTabButtonController p_buttonController)
        {
            _sacrificesTabController.SelectButton(p_buttonController);
            _ritualsTabController.SelectButton(p_buttonController);
        }

        private void CreateList(List<AltarRitualData> p_list, UiElement p_element, bool p_hasDuration)
        {
            _ritualElementsList.Clear();

            // Old rows are unsubscribed before they are destroyed, so OnListElementSelected holds
            // no destroyed rows.
            foreach (RectTransform elementTransform in p_element.RuntimeElements)
            {
                RitualsListElementRef runtimeElement = elementTransform.GetComponent<RitualsListElementRef>();
                OnListElementSelected -= runtimeElement.ToggleSelection;
            }

            p_element.DestroyAllRuntimeElements();
            _ritualsListElementsWithRequirements.Clear();

            foreach (AltarRitualData ritual in p_list)
            {
                // Rituals with no god appear for every god; others appear only for the matching
                // god.
                if (ritual.Config.God != null && ritual.Config.God != _currentGod)
                {
                    continue;
                }
                
                RitualsListElementRef elementRef = p_element.AddRuntimeElement().GetComponent<RitualsListElementRef>();
                elementRef.Text.SetText(ritual.Config.Name);
                // ritual and elementRef are per-iteration variables, so each button selects its
                // own ritual.
                elementRef.Button.onClick.AddListener(() =>
                {
                    SetRitual(ritual, elementRef);
                    _audioManager.Post(_sfxCollection.SelectButtonSFX, _cameraManager.Camera.gameObject);
                });
                elementRef.Config = ritual.Config;
                elementRef.Data = ritual;
                elementRef.FavorPointsAmount.text = ritual.Config.RequiredFavorPoints.ToString();
                elementRef.RitualElementImage.sprite = ritual.Config.RitualImage;
                OnListElementSelected += elementRef.ToggleSelection;

                // For example, a god with 30 points makes a row requiring 40 non-interactable.
                elementRef.Button.interactable = _godsManager.GetFavorPoints(_currentGod) >= ritual.Config.RequiredFavorPoints;
                elementRef.IsOn = _ritualsSceneManager.ActiveRitualsEffectsWithEndMinute.ContainsKey(elementRef.Config);
                
                if (p_hasDuration)
                {
                    elementRef.SetDurationEffect(_manager, _currentGod, _daysLocalizedString, _hoursLocalizedString);
                }
                
                _ritualsListElementsWithRequirements.Add((ritual.Config.RequiredFavorPoints, elementRef));
                _ritualElementsList.Add(elementRef);
                
                // The visual state follows the interactable flag just set: enabled rows lose any
                // highlight, and disabled rows show the disabled look.
                if (elementRef.Button.interactable)
                {
                    elementRef.HideSelection();
                }
                else
                {
                    elementRef.ShowDisabledState();
                }
            }
        }

        private void RefreshRitualsList()
        {
            int currentFavorPoints = _godsManager.GetFavorPoints(_currentGod);

            foreach ((int, RitualsListElementRef) ritual in _ritualsListElementsWithRequirements)
            {
                // Rows whose enablement did not change are skipped after the assignment.
                bool shouldBeInteractable = currentFavorPoints >= ritual.Item1;
                bool isInteractable = ritual.Item2.Button.interactable;
                ritual.Item2.Button.interactable = shouldBeInteractable;
                
                if (shouldBeInteractable == isInteractable)
                {
                    continue;
                }

                // An unselected row only needs its look updated. A selected row whose state flips
                // instead rebuilds the whole tab.
                if (!ritual.Item2.IsSelected)
                {
                    if (shouldBeInteractable)
                    {
                        ritual.Item2.HideSelection();
                    }
                    else
                    {
                        ritual.Item2.ShowDisabledState();
                    }
                }
                else
                {
                    SelectListByCurrentType();
                    // The rebuild clears _ritualsListElementsWithRequirements, so the loop must
                    // stop. Continuing to enumerate the modified list would throw.
                    break;
                }
            }
        }

        private void SetRitual(AltarRitualData p_ritualData, RitualsListElementRef p_listElement, bool p_isForced = false)
        {
            // Clicking the already selected ritual does nothing unless forced; the forced path
            // re-shows details after a rebuild.
            if (_currentData == p_ritualData && !p_isForced)
            {
                return;
            }
            
            OnListElementSelected?.Invoke(p_listElement);
            _currentData = p_ritualData;
            _detailsController.ShowDetails(p_ritualData, p_listElement, _currentGod);
            // Old perform listeners are removed so the button only performs the ritual shown now.
            _detailsController.PerformButtonController.PerformButton.onClick.RemoveAllListeners();
            _detailsController.PerformButtonController.PerformButton.onClick.AddListener(() => PerformButtonHandler(p_ritualData));
        }

        private void SetupSacrifices()
        {
            foreach (RitualsListElementRef element in _ritualElementsList)
            {
                SacrificeElementController elementController = element.gameObject.GetComponent<SacrificeElementController>();
                
                // In the sacrifices tab the row button is disabled; performing goes through each
                // row's own SacrificeElementController.
                element.Button.interactable = false;

                elementController.InitializeElement(_inventoryManager, element.Config, element, this, _godsManager, _currentGod);
                elementController.PerformButtonController.PerformButton.onClick.RemoveAllListeners();
                elementController.PerformButtonController.PerformButton.onClick.AddListener(() => PerformButtonHandler(element.Data));
                // Removing before adding keeps exactly one SetImmediateEffect subscription when
                // the tab is rebuilt.
                elementController.OnToggleAdditionalPoints -= SetImmediateEffect;
                elementController.OnToggleAdditionalPoints += SetImmediateEffect;
            }
        }

        private void SetImmediateEffect(FavorPointsEffect p_favorPointsEffect)
        {
            // A null effect clears the preview of added points.
            if (p_favorPointsEffect == null)
            {
                _addedFavorPoints.fillAmount = 0;
                return;
            }

            // Example: the main bar at 0.6 plus 50 additional points (0.5) tweens the added bar to
            // 1.0, since the sum is clamped to 1.
            float fillAmount = p_favorPointsEffect.GetAdditionalPoints() / (float)MAX_FAVOR_POINTS;

            _favorBarTweener?.Kill();
            _favorBarTweener = DOTween.To(() => _addedFavorPoints.fillAmount, value => _addedFavorPoints.fillAmount = value,
                Mathf.Clamp(_godFavorPointsBar.fillAmount + fillAmount, 0, 1), 0.2f).SetEase(Ease.OutQuad).Play();
        }

        private void PerformButtonHandler(AltarRitualData p_data)
        {
            _currentData = p_data;
            _audioManager.Post(_sfxCollection.PerformButtonSFX, _cameraManager.Camera.gameObject);
            _audioManager.Post(_currentGod.RitualOrSacrificeSfx, _cameraManager.Camera.gameObject);
            
            // Only row 0 of the two-dimensional SacrificeItems array is read, across all its
            // columns. Null entries are skipped, and the items are removed before the animation
            // plays.
            for (int i = 0; i < p_data.Config.SacrificeItems.GetLength(1); i++)
            {
                RitualItemValuePair item = p_data.Config.SacrificeItems[0, i];

                if (item != null)
                {
                    _inventoryManager.Remove(item.Item, "", item.RequiredAmount);
                }
            }

            // Removing before adding stops the handler from being subscribed twice when another
            // offering is performed.
            _manager.OnRitualAnimationEnd -= OnRitualAnimationEndHandler;
            _manager.OnRitualAnimationEnd += OnRitualAnimationEndHandler;
            // During the animation the panel is invisible, cannot be closed and the cursor is
            // disabled.
            ParentPanel.PanelReferences.CanvasGroup.alpha = 0f;
            _waitingForAnimationEnd = true;
            SetCursorAvailability(false);
            _manager.PlayRitualAnimation(p_data);
        }

        private void OnRitualAnimationEndHandler()
        {
            // The handler unsubscribes itself so it runs once per performed offering.
            _manager.OnRitualAnimationEnd -= OnRitualAnimationEndHandler;
            ParentPanel.PanelReferences.CanvasGroup.alpha = 1f;
            _waitingForAnimationEnd = false;
            SetCursorAvailability(true);
            // The effect is applied only after the animation ends. It uses the _currentData stored
            // by PerformButtonHandler.
            _manager.ApplyRitualEffect(_currentGod, _currentData.Config);
            _godsManager.SetAsPerformed(_currentGod, _currentType);
            SelectListByCurrentType();
        }

        private void SelectListByCurrentType()
        {
            if (_currentType == SelectedOfferingType.Ritual)
            {
                SelectRituals(p_resetData: false);

                foreach (RitualsListElementRef element in _ritualElementsList)
                {
                    // Rows are matched by reference to the data that was just performed, so its
                    // details are shown again.
                    if (element.Data == _currentData)
                    {
                        SetRitual(element.Data, element, p_isForced: true);
                        break;
                    }
                }
            }
            else
            {
                SelectSacrifices();
            }
        }

        private void LoadInitialState()
        {
            // Removing before adding keeps a single subscription however often tabs are switched.
            _godsManager.OnChangedFavorPoints -= OnChangeFavorPointsHandler;
            _godsManager.OnChangedFavorPoints += OnChangeFavorPointsHandler;
            _addedFavorPoints.fillAmount = 0;
            _detailsController.HideDetails();
            _favorPoints.text = $"<color=#FF991F>{_godsManager.GetFavorPoints(_currentGod)}</color>/{MAX_FAVOR_POINTS}";
        }

        private void SetupTooltip()
        {
            // Only the name text is shown in the tooltip. Power and Defence are hidden through
            // their grandparent objects.
            _itemInfoTooltip.TooltipReferences.Texts["Name"].gameObject.SetActive(true);
            _itemInfoTooltip.TooltipReferences.Texts["Value"].gameObject.SetActive(false);
            _itemInfoTooltip.TooltipReferences.Texts["Amount"].gameObject.SetActive(false);
            _itemInfoTooltip.TooltipReferences.Texts["Statistics"].gameObject.SetActive(false);
            _itemInfoTooltip.TooltipReferences.Texts["Power"].transform.parent.parent.gameObject.SetActive(false);
            _itemInfoTooltip.TooltipReferences.Texts["Defence"].transform.parent.parent.gameObject.SetActive(false);
        }

        public void ToggleTooltip(bool p_mode, Items.Data.ItemSchemeSO p_ref)
        {
            // A null item returns early, so in that case the tooltip is neither shown nor hidden.
            if (p_ref == null)
            {
                return;
            }
            
            if (p_mode)
            {
                // The tooltip's name text is filled from the item's localized name before the
                // tooltip is shown at the mouse.
                _itemInfoTooltip.TooltipReferences.Texts["Name"].text = p_ref.Data.LocalizedName.GetLocalizedString();
                _itemInfoTooltip.ShowTooltipAndSnapToMouse();
            }
            else
            {
                _itemInfoTooltip.HideTooltip();
            }
        }
    }
}
