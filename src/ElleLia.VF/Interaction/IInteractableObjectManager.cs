/*
 * Covers what the player can interact with: whether it can be selected, its name and definition
 * for the prompt, and how an interaction is made and then wired; OnInteractableUpdate signals a
 * change to any of these.
 */
using System;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractableObjectManager
    {
        event Action OnInteractableUpdate;

        string InteractableName { get; }
        InteractionDefinitionSO InteractionDefinition { get; }
        bool CanBeSelected { get; }

        bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction p_interaction);
        void AssignToInteraction();
    }
}
