/*
 * Disables and hides the altar blueprint container, then shows it again once every root manager it
 * was given has reported an extraction. The root list comes from the caller and shrinks as roots
 * are extracted.
 */
using System.Collections.Generic;

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Gods.Logic
{
    internal class AltarStationConstructionObjectManager : LogicManager<IObjectContainer>
    {
        private IObjectContainer _altarBlueprint;
        private List<AltarRootsInteractableManager> _roots;

        public AltarStationConstructionObjectManager(IObjectContainer p_container, IObjectContainer p_altarBlueprint, List<AltarRootsInteractableManager> p_roots) : base(p_container)
        {
            _roots = p_roots;
            _altarBlueprint = p_altarBlueprint;
            
            _altarBlueprint.Disable();
            _altarBlueprint.GameObject.SetActive(false);

            foreach (AltarRootsInteractableManager root in p_roots)
            {
                root.OnExtract += OnRootExtracted;
            }
        }

        private void OnRootExtracted(ElleLia.VF.Extraction.Logic.IExtractionInteractableManager p_root)
        {
            // Each extraction removes that root; with three roots, the blueprint reappears on the
            // third. Removing a root already gone changes nothing.
            _roots.Remove((AltarRootsInteractableManager)p_root);

            if (_roots.Count == 0)
            {
                // Reverses the constructor's steps: the GameObject is activated first, then the
                // container is enabled.
                _altarBlueprint.GameObject.SetActive(true);
                _altarBlueprint.Enable();
            }

        }
    }
}
