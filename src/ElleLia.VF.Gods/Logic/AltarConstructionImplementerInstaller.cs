/*
 * Installer that creates the altar construction implementer from its container and an
 * inspector-assigned playable director; the installer does not store the new instance.
 */
using ElleLia.Core.Architecture.Logic;

using UnityEngine;
using UnityEngine.Playables;

namespace ElleLia.VF.Gods.Logic
{
    public class AltarConstructionImplementerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private PlayableDirector _playableDirector;

        internal PlayableDirector PlayableDirector => _playableDirector;

        public override void Install()
        {
            new AltarConstructionImplementer(Container, _playableDirector);
        }
    }
}
