/*
 * Builds a functional object in place of a blueprint when the player starts interacting with it,
 * and can take it down again. TryCreateInteraction must come before AssignToInteraction, which
 * hooks Build to the interaction it stored. Build clones the prefab beside the blueprint, installs
 * it and hides the blueprint; TryDeconstruct reverses those steps.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// A blueprint the player builds by interacting with it: the site then instantiates and installs the
    /// functional object beside it, and the blueprint is hidden.
    /// </summary>
    public class ConstructionManager : LogicManager<IObjectContainer>, IConstruction, IInteractableObjectManager
    {
        private readonly GameObject _functionalObjectPrefab;
        private Interaction.Logic.Interaction _interaction;
        private FunctionalObject _functionalObject;
        private List<ObjectContainer> _functionalContainers;

        public ConstructionManager(IObjectContainer p_container, GameObject p_functionalObjectPrefab, InteractionDefinitionSO p_interactionDefinition) : base(p_container)
        {
            _functionalObjectPrefab = p_functionalObjectPrefab;
            InteractionDefinition = p_interactionDefinition;
        }

        public event Action OnInteractableUpdate;

        public ConstructionSite Site { get; } = new ConstructionSite();

        public string InteractableName => Container.GameObject.name;

        public InteractionDefinitionSO InteractionDefinition { get; }

        /// <summary>
        /// False once something is built, and while the blueprint is disabled or inactive in the
        /// hierarchy.
        /// </summary>
        public bool CanBeSelected => _functionalObject == null && Container.IsEnabled && Container.GameObject.activeInHierarchy;

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            // Always succeeds and replaces the stored interaction; AssignToInteraction then
            // subscribes to whichever one is stored.
            _interaction = new Interaction.Logic.Interaction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += Build;
        }

        /// <summary>Removes the built object and shows the blueprint again, unless the implementer refuses it.</summary>
        public bool TryDeconstruct()
        {
            IConstructionImplementer implementer = Container.GetElement<IConstructionImplementer>();
            // The implementer is optional. With none, anything built can be taken down.
            if (_functionalObject == null || (implementer != null && !implementer.GetDeconstructAvailability().IsAvailable))
            {
                return false;
            }

            implementer?.OnConstructionDeconstruct();
            // The implementer hook runs first, then the object's containers are disposed, and only
            // then is the object destroyed.
            _functionalContainers.ForEach(p_container => p_container.DisposeElements());
            Object.Destroy(_functionalObject.References.Object);
            _functionalObject = null;
            Container.GameObject.SetActive(true);
            return true;
        }

        private void Build()
        {
            // The interaction is finished first, before the blueprint is disabled below.
            _interaction.FinishInteraction();

            GameObject builtObject = Object.Instantiate(_functionalObjectPrefab, Container.GameObject.transform.parent);
            builtObject.SetActive(true);
            // The built object is active before its containers are installed. The returned
            // containers are kept for TryDeconstruct.
            _functionalContainers = ObjectInstaller.InstallObjects(builtObject, Container.Scene);
            _functionalObject = new FunctionalObject(builtObject);
            Container.GameObject.SetActive(false);

            // Raised after the state changes, so listeners already see CanBeSelected as false.
            OnInteractableUpdate?.Invoke();
            Site.FunctionalElementInstantiated(_functionalObject);
        }
    }
}
