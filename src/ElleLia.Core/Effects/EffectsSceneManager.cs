/*
 * Scene element that keeps every live effect as a controller-and-data pair. Start lists the pair,
 * hooks and activates each condition, then calls the controller's Add; ConditionMetHandler ends
 * the effect when a condition fires. InitializeElement must run after the scene's
 * ISaveSceneManager is added, and DisposeElement only after InitializeElement, since it uses the
 * save manager fetched there.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.Core.Effects.Logic
{
    /// <summary>
    /// Keeps the effects on objects. Adding an effect activates its conditions; an effect ends when one of them
    /// is met. A removed effect's conditions stay active until they are met, a replaced one's are deactivated.
    /// The player's effects are saved with their conditions.
    /// </summary>
    public class EffectsSceneManager : LogicManager<ISceneContainer>, IEffectsSceneManager, IInitializeElement, IDisposeElement
    {
        /// <summary>
        /// Type name of the runtime register made for each saved effect.
        /// </summary>
        private const string EFFECT_REGISTER_ID = "effect";

        private readonly List<EffectsController> _controllers = new List<EffectsController>();
        /// <summary>
        /// Live effects in start order; AddEffect takes off an object's existing effect of the same
        /// definition before starting another.
        /// </summary>
        private readonly List<(EffectsController Controller, IEffectData Data)> _effects = new();
        private readonly SaveContainerElementRef _saveRef;
        private ISaveSceneManager _saveManager;

        public EffectsSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            _saveRef = p_saveRef;
        }

        public void InitializeElement()
        {
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveRef, Save, Load);
        }

        public void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveRef, Save, Load);
        }

        public void AddEffectsController(EffectsController p_controller)
        {
            _controllers.Add(p_controller);
        }

        public IEnumerable<(EffectDefinitionSO Definition, IEffectData Data)> GetEffects(IObjectContainer p_container)
        {
            // The result is lazy: enumerating it while effects start or end changes the list and
            // makes the List enumeration throw InvalidOperationException.
            return _effects.Where(p_effect => p_effect.Data.Container == p_container).Select(p_effect => (p_effect.Controller.Definition, p_effect.Data));
        }

        public void AddEffect(IObjectContainer p_container, ICondition[] p_conditions, EffectDefinitionSO p_definition, IEffectParameters p_parameters)
        {
            EffectsController controller = _controllers.Find(p_controller => p_controller.Definition == p_definition);
            if (controller == null)
            {
                Debug.LogError($"No effects controller for {p_definition.ElementName}");
                return;
            }

            // Remove returns null when the object had no such effect, and the empty array then
            // skips the loop; a replaced effect's controller hears Remove with false before its
            // conditions are deactivated.
            foreach (ICondition condition in Remove(p_container, p_definition)?.Conditions ?? System.Array.Empty<ICondition>())
            {
                condition.Deactivate(p_container);
            }

            // The parameters are copied, so later changes to the caller's object don't reach the
            // effect; null stays null.
            Start(controller, controller.CreateEffectData(p_container, p_conditions, p_parameters?.Copy()));
        }

        public bool HasEffect(IObjectContainer p_container, EffectDefinitionSO p_definition)
        {
            return _effects.Exists(p_effect => p_effect.Data.Container == p_container && p_effect.Controller.Definition == p_definition);
        }

        public void RemoveEffect(IObjectContainer p_container, EffectDefinitionSO p_definition)
        {
            // The returned data is dropped, so its conditions stay active and hooked until they
            // are met.
            Remove(p_container, p_definition);
        }

        /// <summary>Takes the object's effect of the definition off, if it has one, and returns its data.</summary>
        private IEffectData Remove(IObjectContainer p_container, EffectDefinitionSO p_definition)
        {
            int index = _effects.FindIndex(p_effect => p_effect.Data.Container == p_container && p_effect.Controller.Definition == p_definition);
            if (index < 0)
            {
                return null;
            }

            (EffectsController controller, IEffectData data) = _effects[index];
            _effects.RemoveAt(index);
            // False marks a removal by a call rather than by a met condition.
            controller.Remove(data, false);
            return data;
        }

        private void Start(EffectsController p_controller, IEffectData p_data)
        {
            // The pair is listed first so that ConditionMetHandler, raised by any of its
            // conditions, finds it.
            _effects.Add((p_controller, p_data));

            foreach (ICondition condition in p_data.Conditions)
            {
                // The lambda captures this loop's condition; the handler stays subscribed after
                // the effect ends.
                condition.OnMet += () => ConditionMetHandler(p_controller, p_data, condition);
                condition.Activate(p_data.Container);
            }

            p_controller.Add(p_data);
        }

        private void ConditionMetHandler(EffectsController p_controller, IEffectData p_data, ICondition p_condition)
        {
            p_condition.Deactivate(p_data.Container);

            // This returns false once the pair has been removed or replaced, so the controller
            // hears of an end only once, while the condition is still deactivated.
            if (_effects.Remove((p_controller, p_data)))
            {
                p_controller.Remove(p_data, true);
            }
        }

        private void Save(ISaveRegisterController p_register)
        {
            EffectsDatabaseSO effectsDatabase = Container.Project.Databases.GetElement<EffectsDatabaseSO>(true);
            // Old runtime registers are cleared, so a save holds only the effects that are live
            // now.
            p_register.RemoveAllRuntimeElements();

            foreach ((EffectsController controller, IEffectData data) in _effects.Where(p_effect => p_effect.Data.Container == Container.Project.Player))
            {
                System.Guid guid = p_register.CreateRuntimeRegister(EFFECT_REGISTER_ID);
                p_register.SubscribeRuntimeRegisterSaveCallback(guid, p_effectRegister =>
                {
                    // Slot 0 holds the definition ID, which Load reads back to pick the
                    // controller; the data saves the rest.
                    p_effectRegister.SetValue(0, controller.Definition.ElementID);
                    data.Save(p_effectRegister, effectsDatabase);
                });
            }
        }

        private void Load(ILoadRegisterController p_register)
        {
            EffectsDatabaseSO effectsDatabase = Container.Project.Databases.GetElement<EffectsDatabaseSO>(true);

            p_register.SubscribeRuntimeRegisterLoadCallback(p_effectRegister =>
            {
                UintID definitionID = p_effectRegister.GetValue<UintID>(0);
                // Controllers without a definition never match, because the lifted == on a null
                // UintID? gives false.
                EffectsController controller = _controllers.Find(p_controller => p_controller.Definition?.ElementID == definitionID);
                if (controller == null)
                {
                    Debug.LogError($"No effects controller for the effect definition {definitionID.ToHex()}");
                    return;
                }

                // Fresh data from new TData is filled from the register and started like an added
                // effect, so its conditions are hooked and activated again; existing effects
                // aren't removed first.
                IEffectData data = controller.CreateEmptyEffectData();
                data.Load(p_effectRegister, effectsDatabase, Container.Project);
                Start(controller, data);
            });
        }
    }
}
