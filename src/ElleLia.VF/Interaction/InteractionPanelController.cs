/*
 * Shows the interaction prompt through one subcontroller at a time, picked each time the player's
 * InteractionPlayerManager reports a new selection, by matching the interactable's definition ID.
 * OnStart initializes every subcontroller with its panel element and subscribes to that event.
 * OnDispose unsubscribes, so it expects OnStart to have run.
 */
using System;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Interaction.Presentation
{
    /// <summary>The interaction prompt: shown through the subcontroller of the looked-at interactable's definition.</summary>
    public class InteractionPanelController : PanelController
    {
        private readonly IInteractionSubcontroller[] _subcontrollers;
        private InteractionPlayerManager _playerInteractionManager;
        private IInteractionSubcontroller _currentSubcontroller;

        public InteractionPanelController(ref PanelControllerBaseData p_baseData, IInteractionSubcontroller[] p_subcontrollers) : base(ref p_baseData)
        {
            _subcontrollers = p_subcontrollers;
        }

        public override void OnStart()
        {
            foreach (IInteractionSubcontroller subcontroller in _subcontrollers)
            {
                // InteractionUIPanelIndex must be a valid index into PanelElements.
                subcontroller.Initialize(PanelReferences.PanelElements[subcontroller.InteractionUIPanelIndex], SceneContainer);
            }

            _playerInteractionManager = SceneContainer.Project.Player.GetElement<InteractionPlayerManager>(true);
            _playerInteractionManager.OnSelectedChanged += SelectedChangedHandler;
        }

        public override void OnDispose()
        {
            _playerInteractionManager.OnSelectedChanged -= SelectedChangedHandler;
        }

        private void SelectedChangedHandler(IInteractableObjectManager p_interactable)
        {
            // The old subcontroller is disabled first, even when the same one is picked again.
            _currentSubcontroller?.Disable();
            // A null, undefined or unselectable interactable gives null, and so does an ID that no
            // subcontroller has, since Array.Find then returns null.
            _currentSubcontroller = p_interactable?.InteractionDefinition == null || !p_interactable.CanBeSelected ? null
                : Array.Find(_subcontrollers, p_subcontroller => p_subcontroller.InteractionDefinitionID == p_interactable.InteractionDefinition.ElementID.Value);

            if (_currentSubcontroller == null)
            {
                ShowHidePanel(false, false);
                return;
            }

            _currentSubcontroller.Setup(p_interactable, default);
            ShowHidePanel(true, false);
        }
    }
}
