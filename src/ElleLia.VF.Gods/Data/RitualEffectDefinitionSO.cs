/*
 * Effect definition asset that links ritual effects to RitualEffect.Parameters, a type that
 * carries no values.
 */
using ElleLia.Core.Effects.Data;

using System;

using UnityEngine;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(menuName = "Definitions/Gods/Ritual Effect Definition")]
    public class RitualEffectDefinitionSO : EffectDefinitionSO
    {
        public override Type ParametersType => typeof(RitualEffect.Parameters);
    }
}
