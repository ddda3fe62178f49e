/*
 * Connects ritual effect definitions to the shared effects system. The controller builds ritual
 * effect data from a container, its conditions and its parameters, and adding or removing an
 * effect needs no extra handling here.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Effects.Logic;
using ElleLia.Core.Quests.Logic;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    public class RitualEffectsController : EffectsController<Data.RitualEffect.Data, Data.RitualEffectDefinitionSO>
    {
        public RitualEffectsController(ISceneContainer                p_scene, Data.RitualEffectDefinitionSO p_definition) : base(p_definition) { }
        public RitualEffectsController(ISceneContainer                p_scene) : base() { }

        public override IEffectData CreateEffectData(IObjectContainer p_container, ICondition[] p_conditions, IEffectParameters p_effectParameters)
            => new Data.RitualEffect.Data(p_container, p_conditions, (p_effectParameters as Data.RitualEffect.Parameters));

        protected override void OnAdd(Data.RitualEffect.Data p_data)
        {
        }

        protected override void OnRemove(Data.RitualEffect.Data p_data, bool p_autoRemoved)
        {
        }
    }
}
