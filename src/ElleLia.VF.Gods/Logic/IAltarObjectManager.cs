/*
 * Contract for an altar object that takes part in interaction, detection and the init/dispose
 * lifecycle, and reports whether its ritual animation is playing.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.VF.Interaction.Logic;
using System;

namespace ElleLia.VF.Gods.Logic
{
    public interface IAltarObjectManager : ILogicManager<IObjectContainer>, IInteractableObjectManager, IDetectable, IInitializeElement, IDisposeElement
    {
        bool IsPlayingAnimation { get; }

        public event Action OnRitualAnimationStart;
        public event Action OnRitualAnimationEnd;
    }
}
