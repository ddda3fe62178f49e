/*
 * Collects the altar root managers under this object and builds the station manager, which keeps
 * the altar blueprint hidden until the roots are extracted. If any root installer has no manager
 * yet, installation is deferred: it subscribes to that installer's OnInitialize and runs again
 * from the start.
 */
using ElleLia.Core.Architecture.Logic;

using System.Collections.Generic;

using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    internal class AltarStationConstructionObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private ObjectInstaller _altarBlueprintInstaller;

        public override void Install()
        {
            List<AltarRootsInteractableManager> managers = new();
            AltarRootsInteractableInstaller[] installers = GetComponentsInChildren<AltarRootsInteractableInstaller>();
            foreach (AltarRootsInteractableInstaller installer in installers)
            {
                // Unsubscribing first keeps repeated retries from stacking handlers on the same
                // installer.
                installer.OnInitialize -= Install;
                if (installer.Manager == null)
                {
                    installer.OnInitialize += Install;
                    return;
                }

                // Keeps a manager shared by several installers from being listed twice.
                if (!managers.Contains(installer.Manager)) managers.Add(installer.Manager);
            }

            new AltarStationConstructionObjectManager(Container, _altarBlueprintInstaller.ObjectContainer, managers);
        }
    }
}
