/*
 * Effects API for other code: register a controller per definition, then start, check or remove a
 * definition's effect on one object.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;

namespace ElleLia.Core.Effects.Logic
{
    public interface IEffectsSceneManager
    {
        void AddEffectsController(EffectsController p_controller);
        void AddEffect(IObjectContainer p_container, ICondition[] p_conditions, EffectDefinitionSO p_definition, IEffectParameters p_parameters);
        bool HasEffect(IObjectContainer p_container, EffectDefinitionSO p_definition);
        void RemoveEffect(IObjectContainer p_container, EffectDefinitionSO p_definition);
    }
}
