/*
 * Contract for the rituals manager: it runs rituals for a god, tracks active timed effects with
 * their end minute, exposes the registered altars and feeds happiness.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Settlement.Logic;

namespace ElleLia.VF.Gods.Logic
{
    public interface IRitualsSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement, IGlobalHappinessModifier
    {
        public List<IAltarObjectManager> AltarObjectManagers { get; }
        public IReadOnlyDictionary<RituralConfigSO, RitualData> ActiveRitualsEffectsWithEndMinute { get; }
        /// <summary>
        /// When false, the happiness modifier this manager supplies is zero.
        /// </summary>
        public bool EnabledHappinessModifier { get; set; }

        public event Action<GodDefinitionSO, RituralConfigSO> OnRitualPerformed;
        public event Action<GodDefinitionSO, RituralConfigSO> OnRitualEffectEnded;
        public event Action<AltarObjectManager> OnUserChangedState;

        /// <summary>
        /// A duration of zero hours applies and ends the ritual's effects at once.
        /// </summary>
        public void ProcessRitual(GodDefinitionSO p_god, RituralConfigSO p_ritual, int p_totalDurationInHours);
        public void ClearRitualsEffects();
    }
}
