/*
 * Extraction manager for altar roots. Its interaction definition is fetched once, by a fixed ID,
 * from the project's interactions database rather than taken from the config.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Extraction.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Gods.Logic
{
    internal class AltarRootsInteractableManager : ExtractionInteractableManager
    {
        /// <summary>
        /// Uses the definition's first interaction text, at index 0, as the displayed name.
        /// </summary>
        public override string InteractableName => InteractionDefinition.GetInteractionText(0);

        public override InteractionDefinitionSO InteractionDefinition { get; }

        public AltarRootsInteractableManager(IObjectContainer p_container, ExtractionGroupConfigSO p_config,
            System.Collections.Generic.List<ExtractionStageObject> p_objects) : base(p_container, p_config, p_objects)
        {
            InteractionsDatabaseSO interactionDB = Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            // Runs during construction, so InteractableName can read the definition from the
            // start.
            InteractionDefinition = interactionDB.GetElementByID(458757u, true);
        }
    }
}
