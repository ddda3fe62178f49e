using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>The player's side of interactions: what the player looks at, and the interaction he starts with it.</summary>
    public class InteractionPlayerManager : LogicManager<IObjectContainer>, IInteractionObjectManager
    {
        public InteractionPlayerManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public event Action<IInteractableObjectManager> OnSelectedChanged;

        public IInteractableObjectManager Selected { get; private set; }

        public Interaction CurrentInteraction { get; private set; }

        /// <summary>The host's look: the interactable the player now looks at, or null.</summary>
        public void Select(IInteractableObjectManager p_interactable)
        {
            if (Selected != null)
            {
                Selected.OnInteractableUpdate -= InteractableUpdateHandler;
            }

            Selected = p_interactable;

            if (Selected != null)
            {
                Selected.OnInteractableUpdate += InteractableUpdateHandler;
            }

            InteractableUpdateHandler();
        }

        /// <summary>The host's interact press: starts an interaction with the looked-at interactable if it can be selected.</summary>
        public bool Interact()
        {
            if (CurrentInteraction != null || Selected == null || !Selected.CanBeSelected)
            {
                return false;
            }

            if (!Selected.TryCreateInteraction(this, default, out Interaction interaction))
            {
                return false;
            }

            Selected.AssignToInteraction();
            CurrentInteraction = interaction;
            interaction.OnFinishInteraction += InteractionFinishedHandler;
            interaction.StartInteraction();
            return true;
        }

        private void InteractionFinishedHandler()
        {
            CurrentInteraction.OnFinishInteraction -= InteractionFinishedHandler;
            CurrentInteraction = null;
        }

        private void InteractableUpdateHandler()
        {
            OnSelectedChanged?.Invoke(Selected);
        }
    }
}
