/*
 * Installer that creates the altar object manager for its container from the altar data set in the
 * inspector.
 */
using ElleLia.Core.Architecture.Logic;

using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    using Data;

    public class AltarObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private AltarData _data = new();

        public override void Install()
        {
            new AltarObjectManager(this.Container,_data);
        }
    }
}
