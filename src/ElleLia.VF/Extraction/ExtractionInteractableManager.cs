/*
 * Takes an object apart one stage per interaction. The player side calls TryCreateInteraction,
 * then AssignToInteraction, then starts the interaction. Starting runs ExtractStage, which hides
 * the next stage object and finishes the interaction at once, so each interaction is instant.
 * Hiding the last stage disables the container and reports the extraction.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Extraction.Logic
{
    /// <summary>An object the player extracts by interacting with it, one stage object an interaction.</summary>
    public abstract class ExtractionInteractableManager : LogicManager<IObjectContainer>, IExtractionInteractableManager, IInteractableObjectManager
    {
        private readonly List<ExtractionStageObject> _stages;
        private Interaction.Logic.Interaction _interaction;
        /// <summary>
        /// Number of stages already hidden, which is also the index of the next stage to hide.
        /// </summary>
        private int _extractedStages;

        protected ExtractionInteractableManager(IObjectContainer p_container, ExtractionGroupConfigSO p_config, List<ExtractionStageObject> p_stages) : base(p_container)
        {
            Config = p_config;
            _stages = p_stages;
        }

        public event Action<IExtractionInteractableManager> OnExtract;
        public event Action OnInteractableUpdate;

        public ExtractionGroupConfigSO Config { get; }

        public abstract string InteractableName { get; }

        public abstract InteractionDefinitionSO InteractionDefinition { get; }

        /// <summary>
        /// With an empty stage list this is true from the start, so such an object can never be
        /// selected.
        /// </summary>
        public bool IsExtracted => _extractedStages >= _stages.Count;

        public bool CanBeSelected => !IsExtracted && Container.IsEnabled;

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            _interaction = new Interaction.Logic.Interaction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        public void AssignToInteraction()
        {
            // Subscribes to the interaction stored by the latest TryCreateInteraction, so the two
            // calls must come in that order.
            _interaction.OnStartInteraction += ExtractStage;
        }

        private void ExtractStage()
        {
            _stages[_extractedStages].Object.SetActive(false);
            _extractedStages++;
            // Finishing inside the start event frees the player's current interaction before
            // StartInteraction returns.
            _interaction.FinishInteraction();

            if (IsExtracted)
            {
                Container.Disable();
                OnExtract?.Invoke(this);
            }

            OnInteractableUpdate?.Invoke();
        }
    }
}
