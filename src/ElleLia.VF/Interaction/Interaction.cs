/*
 * One run of an interaction between a fixed instigator and a fixed interactable. StartInteraction
 * marks it running and raises the start event. FinishInteraction raises the finish event at most
 * once per start, because a call made while the interaction is not running returns early.
 */
using System;

namespace ElleLia.VF.Interaction.Logic
{
    public class Interaction
    {
        public Interaction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable)
        {
            Instigator = p_instigator;
            Interactable = p_interactable;
        }

        public event Action OnStartInteraction;
        public event Action OnFinishInteraction;

        public IInteractionObjectManager Instigator { get; }

        public IInteractableObjectManager Interactable { get; }

        public bool IsRunning { get; private set; }

        internal void StartInteraction()
        {
            IsRunning = true;
            OnStartInteraction?.Invoke();
        }

        public void FinishInteraction()
        {
            if (!IsRunning)
            {
                return;
            }

            IsRunning = false;
            OnFinishInteraction?.Invoke();
        }
    }
}
