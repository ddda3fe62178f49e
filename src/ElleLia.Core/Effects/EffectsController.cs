/*
 * The non-generic base lets EffectsSceneManager keep controllers of every kind in one list and
 * call the internal Add, Remove and CreateEmptyEffectData. The generic subclass casts the data to
 * TData and forwards to OnAdd and OnRemove. Its new() constraint lets the manager make empty data
 * when it loads a saved effect.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;

namespace ElleLia.Core.Effects.Logic
{
    /// <summary>Makes and keeps the effects of one definition.</summary>
    public abstract class EffectsController
    {
        protected EffectsController(EffectDefinitionSO p_definition)
        {
            Definition = p_definition;
        }

        public EffectDefinitionSO Definition { get; }

        public abstract IEffectData CreateEffectData(IObjectContainer p_container, ICondition[] p_conditions, IEffectParameters p_effectParameters);

        internal abstract IEffectData CreateEmptyEffectData();
        internal abstract void Add(IEffectData p_data);
        internal abstract void Remove(IEffectData p_data, bool p_autoRemoved);
    }

    public abstract class EffectsController<TData, TDefinition> : EffectsController
        where TData : IEffectData, new()
        where TDefinition : EffectDefinitionSO
    {
        protected EffectsController(TDefinition p_definition) : base(p_definition)
        {
        }

        /// <summary>
        /// This leaves Definition null; EffectsSceneManager's load lookup skips such controllers,
        /// and AddEffect matches them only for a null definition.
        /// </summary>
        protected EffectsController() : base(null)
        {
        }

        internal override IEffectData CreateEmptyEffectData() => new TData();

        /// <summary>
        /// The cast throws InvalidCastException when given data of another type.
        /// </summary>
        internal override void Add(IEffectData p_data) => OnAdd((TData)p_data);

        internal override void Remove(IEffectData p_data, bool p_autoRemoved) => OnRemove((TData)p_data, p_autoRemoved);

        protected abstract void OnAdd(TData p_data);
        protected abstract void OnRemove(TData p_data, bool p_autoRemoved);
    }
}
