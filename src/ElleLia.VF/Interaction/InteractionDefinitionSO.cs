/*
 * Editor asset describing an interaction: its localized prompt texts and the name of the input
 * action that starts it.
 */
using System;
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Interaction.Data
{
    [CreateAssetMenu(menuName = "Definitions/Interaction Definition")]
    public class InteractionDefinitionSO : DatabaseElementSO
    {
        [SerializeField]
        private LocalizedString[] _interactionTexts = Array.Empty<LocalizedString>();

        [SerializeField]
        private string _input;

        /// <summary>The name of the input action that starts the interaction.</summary>
        public string Input => _input;

        /// <summary>
        /// Indexes the array directly, so an index outside it throws; the text is resolved for the
        /// current locale on each call.
        /// </summary>
        public string GetInteractionText(int p_index) => _interactionTexts[p_index].GetLocalizedString();
    }
}
