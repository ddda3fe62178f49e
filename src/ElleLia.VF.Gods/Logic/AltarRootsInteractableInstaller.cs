/*
 * Extraction installer for altar roots; the base class supplies the container, group config and
 * stage objects, and this override builds the roots manager from them.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Extraction.Logic;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    using Extraction.Data;

    internal class AltarRootsInteractableInstaller : ExtractionInteractableInstaller<AltarRootsInteractableManager,
        ExtractionGroupConfigSO>
    {
        protected override AltarRootsInteractableManager CreateManager()
        {
            return new(Container, Config, StagesObjects);
        }
    }
}
