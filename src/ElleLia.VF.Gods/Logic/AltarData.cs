/*
 * Inspector-authored altar settings: an interaction definition, a localized altar name and
 * interaction text, the god served, and separate lists of sacrifice and ritual entries. Each entry
 * pairs a ritual config with a timeline. The altar installer passes these settings to the altar
 * object manager.
 */
using System;
using System.Collections.Generic;

using ElleLia.VF.Gods.Data;
using ElleLia.VF.Interaction.Data;

using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Gods.Logic
{
    [Serializable]
    public class AltarData
    {
        [SerializeField] private InteractionDefinitionSO _interactionDefinition;
        [SerializeField] private LocalizedString _altarName;

        [SerializeField] private LocalizedString interactionText;

        [SerializeField] private GodDefinitionSO _godDefinition;

        [SerializeField] private List<AltarRitualData> _sacrificesData;
        [SerializeField] private List<AltarRitualData> _ritualsData;
        public List<AltarRitualData> SacrificesData => _sacrificesData;
        public List<AltarRitualData> RitualsData => _ritualsData;

        public InteractionDefinitionSO InteractionDefinition => _interactionDefinition;
        public LocalizedString AltarName => _altarName;
        public LocalizedString InteractionText => interactionText;

        public GodDefinitionSO GodDefinition => _godDefinition;

        /// <summary>
        /// Lets the installer's field initializer create an empty instance.
        /// </summary>
        public AltarData(){}
    }
}
