/*
 * Construction-side logic for an altar. After InitializeElement, it waits for the construction
 * site to instantiate its functional object. It then hands its playable director to the altar
 * object manager of every object installer under that object. Deconstruction is always reported as
 * unavailable, and the deconstruct callback does nothing.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Construction.Logic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace ElleLia.VF.Gods.Logic
{
    public class AltarConstructionImplementer : LogicManager<IObjectContainer>,IConstructionImplementer, IInitializeElement
    {
        private PlayableDirector _playableDirector;
        private IConstruction _construction;

        public IConstruction Construction => _construction;


        /// <summary>
        /// The director is the one assigned on the implementer's installer.
        /// </summary>
        public AltarConstructionImplementer(IObjectContainer p_container, PlayableDirector p_playableDirector) :
            base(p_container)
        {
            _playableDirector = p_playableDirector;
        }

        public void InitializeElement()
        {
            // Needs the container to already hold an IConstruction, because the subscription below
            // goes through its site.
            _construction = Container.GetElement<IConstruction>(true);
            _construction.Site.OnFunctionalElementInstantiated += FunctionalElementInstantiatedHandler;
        }

        public void OnConstructionDeconstruct()
        {
        }

        public IDeconstructAvailabilityResult GetDeconstructAvailability()
        {
            return new UnavailableDeconstruction();
        }

        private void ConstructionInitializedHandler()
        {
            _construction.Site.OnFunctionalElementInstantiated += FunctionalElementInstantiatedHandler;
        }

        private void FunctionalElementInstantiatedHandler(FunctionalObject p_functionalObject)
        {
            // Searches the whole instantiated hierarchy, so nested installers also receive the
            // director.
            ObjectInstaller[] installers = p_functionalObject.References.Object.GetComponentsInChildren<ObjectInstaller>();
            foreach (ObjectInstaller installer in installers)
            {
                // Logs the object's name and stops the loop, so later installers receive nothing.
                if (installer == null)
                {
                    Debug.LogError($"Failed to get object installer from \"{p_functionalObject.References.Object.name}\"");
                    return;
                }

                // Each installer's container must hold an AltarObjectManager, which is given this
                // implementer's director.
                installer.ObjectContainer.GetElement<AltarObjectManager>(true).BindPlayableDirector(_playableDirector);
            }
        }
    }
}
