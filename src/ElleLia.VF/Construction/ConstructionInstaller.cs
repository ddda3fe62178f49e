/*
 * Installs a construction on the object by creating its ConstructionManager with the functional
 * prefab and interaction definition set in the inspector.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private GameObject _functionalObjectPrefab;

        [SerializeField]
        private InteractionDefinitionSO _interactionDefinition;

        public override void Install()
        {
            new ConstructionManager(Container, _functionalObjectPrefab, _interactionDefinition);
        }
    }
}
