/*
 * Editor asset that builds the interaction panel's controller and hands it the subcontrollers set
 * in the inspector. The array is stored by Odin's serializer, because Unity's own serializer does
 * not store interface-typed elements in a plain field.
 */
using System;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.UI;
using Sirenix.Serialization;
using UnityEngine;

namespace ElleLia.VF.Interaction.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Interaction Panel Controller Scheme")]
    public class InteractionPanelSchemeSO : PanelControllerSchemeSO
    {
        [OdinSerialize]
        private IInteractionSubcontroller[] _subcontrollers = Array.Empty<IInteractionSubcontroller>();

        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new InteractionPanelController(ref p_baseData, _subcontrollers);
        }
    }
}
