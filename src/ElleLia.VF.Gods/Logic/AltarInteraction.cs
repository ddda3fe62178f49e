/*
 * Altar interaction between an instigator and an interactable; it adds nothing to the base
 * interaction.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Gods.Logic
{
    internal sealed class AltarInteraction : Interaction.Logic.Interaction
    {
        public AltarInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) :
            base(p_instigator, p_interactable) { }
    }
}
