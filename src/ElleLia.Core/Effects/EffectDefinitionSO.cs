/*
 * Database asset defining an effect; subclasses report their parameters' Type.
 */
using System;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Effects.Data
{
    public abstract class EffectDefinitionSO : DatabaseElementSO
    {
        public abstract Type ParametersType { get; }
    }
}
