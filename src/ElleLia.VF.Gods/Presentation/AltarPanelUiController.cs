/*
 * Drives the altar panel when the player enters or leaves an altar. It listens to the rituals
 * manager's OnUserChangedState: a non-null altar hides the HUD, freezes movement, shows the cursor
 * and opens the gods list, while null reverses all of that. Choosing a god swaps the gods list for
 * the ritual selection sub-panel, and that sub-panel can ask to go back. The close key exits the
 * altar interaction only when the ritual sub-panel allows closing.
 */
using ElleLia.Core.Save.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Movement.Logic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using ElleLia.Core.Input.Logic;
using ElleLia.VF.UI.Presentation;

namespace ElleLia.VF.Gods.Presentation
{
    public partial class AltarPanelUiController : PanelController
    {
        private readonly IInputSceneManager _inputSceneManager;
        private readonly LocalizedString _daysLocalizedString;
        private readonly LocalizedString _hoursLocalizedString;
        /// <summary>
        /// Filled in OnStart rather than in the constructor, so the handlers below rely on OnStart
        /// having run.
        /// </summary>
        private IMovementPlayerManager _playerMovementManager;
        private HUDPanelController _hudController;
        private RitualsSceneManager _ritualsSceneManager;
        private AltarRitualUiController _ritualUiController;
        private AltarGodsListUiController _godsListUiController;
        /// <summary>
        /// Altar of the current visit, set on entry and used by the close key to exit it.
        /// </summary>
        private AltarObjectManager _altarManager;

        public AltarPanelUiController(ref PanelControllerBaseData p_baseData, LocalizedString p_daysLocalizedString, LocalizedString p_hoursLocalizedString) : base(ref p_baseData)
        {
            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>(true);
            // The input manager queries this lambda, which reports whether this panel is active.
            _inputSceneManager.EnableUiInput += () => IsActive;
            _daysLocalizedString = p_daysLocalizedString;
            _hoursLocalizedString = p_hoursLocalizedString;
        }

        public override void OnStart()
        {
            _playerMovementManager = SceneContainer.Project.Player.GetElement<IMovementPlayerManager>(true);

            IUiSceneManager uiSceneManager = SceneContainer.GetElement<IUiSceneManager>(true);
            _hudController = uiSceneManager.GetPanel<HUDPanelController>("");
            
            _ritualsSceneManager = SceneContainer.GetElement<RitualsSceneManager>(true);
            _ritualsSceneManager.OnUserChangedState += StageChangedHandler;

            // Sub-panels are looked up by these exact names.
            _ritualUiController = (AltarRitualUiController)SubPanels["Selection (SubPanel)"];
            _ritualUiController.OnRequestChangeGod += ChangeGodRequest;
            _ritualUiController.SetupLocalizedStrings(_daysLocalizedString, _hoursLocalizedString);

            _godsListUiController = (AltarGodsListUiController)SubPanels["Gods_List (SubPanel)"];
            _godsListUiController.OnChosenGod += OnChosenGodHandler;
            _godsListUiController.OnChosenWarriors += OnChosenWarriorsHandler;
        }

        public override void OnDispose()
        {
            base.OnDispose();
            _ritualUiController.OnRequestChangeGod -= ChangeGodRequest;
            _godsListUiController.OnChosenGod -= OnChosenGodHandler;
            _godsListUiController.OnChosenWarriors -= OnChosenWarriorsHandler;
            _ritualsSceneManager.OnUserChangedState -= StageChangedHandler;
            // Also detached here in case the panel is disposed while it is shown.
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= InputEscapeHandler;
        }

        private void StageChangedHandler(AltarObjectManager p_altarManager)
        {
            // A null altar means the user left the altar.
            if (p_altarManager != null)
            {
                _altarManager = p_altarManager;
                ShowPanel();
            }
            else
            {
                HidePanel();
            }
        }

        private void ShowPanel()
        {
            _hudController.ShowHidePanel(false, false);
            _playerMovementManager.ToggleFreeze(true);
            PanelController.SetCursorAvailability(true);

            // Removing before adding keeps a single subscription if the panel is shown again
            // without being hidden.
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= InputEscapeHandler;
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += InputEscapeHandler;

            // Both sub-panels get the current altar before they are shown.
            _ritualUiController.SetAltarManager(_altarManager);
            _godsListUiController.SetAltarManager(_altarManager);
            
            ShowHidePanel(true, false);
            // Opening always starts on the gods list with the ritual selection hidden.
            _ritualUiController.ShowHidePanel(false, false);
            _godsListUiController.ShowHidePanel(true, false);
        }

        private void HidePanel()
        {
            _ritualUiController.ShowHidePanel(false, false);
            _godsListUiController.ShowHidePanel(false, false);
            
            ShowHidePanel(false, false);
            _playerMovementManager.ToggleFreeze(false);
            _hudController.ShowHidePanel(true, false);
            PanelController.SetCursorAvailability(false);
            
            // Detaching here means the close key does nothing while the panel is hidden.
            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= InputEscapeHandler;
        }

        private void OnChosenGodHandler(GodDefinitionSO p_god)
        {
            _ritualUiController.SetGod(p_god);
            
            _ritualUiController.ShowHidePanel(true, false);
            _godsListUiController.ShowHidePanel(false, false);
        }

        /// <summary>
        /// Only the gods list is hidden; the panel itself stays open.
        /// </summary>
        private void OnChosenWarriorsHandler()
        {
            _godsListUiController.ShowHidePanel(false, false);
        }

        private void ChangeGodRequest()
        {
            _ritualUiController.ShowHidePanel(false, false);
            _godsListUiController.ShowHidePanel(true, false);
        }

        private void InputEscapeHandler()
        {
            // Nothing happens when the ritual sub-panel refuses to close.
            if (_ritualUiController.CanClosePanel() == false)
                return;
            
            _altarManager.ExitInteraction();
        }
    }
}
