/*
 * Effect data for a ritual that holds a target container and its conditions. It persists the
 * conditions through runtime save registers chosen by each condition's concrete type. Save creates
 * one register per condition. Load rebuilds conditions from whatever registers call back and binds
 * the effect to the player container.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

using System;

namespace ElleLia.VF.Gods.Data
{
    public sealed class RitualEffect
    {
        public class Data : IEffectData
        {
            private IObjectContainer _container;
            private ICondition[] _conditions;

            private Parameters _params;

            public IObjectContainer Container => _container;

            public ICondition[] Conditions => _conditions;


            public AffectionType AffectionType => AffectionType.InProgress;

            public Data(IObjectContainer p_container, ICondition[] p_conditions, Parameters p_parameters)
            {
                _container = p_container;
                _conditions = p_conditions;
                _params = p_parameters;
            }

            /// <summary>
            /// Leaves container and conditions unset until Load assigns them.
            /// </summary>
            public Data() { }

            public void Save(ISaveRegisterController p_register, EffectsDatabaseSO p_effectsDatabase)
            {
                p_register.RemoveAllRuntimeElements();

                TypesRegistersData<ICondition> conditionRegister = p_effectsDatabase.SaveRegisters.ConditionRegisters;
                for (int i = 0; i < Conditions.Length; i++)
                {
                    ICondition condition = Conditions[i];
                    // The register definition is found by the condition's runtime type, so Load
                    // can map it back with GetTypeByRegister.
                    RegisterDefinitionSO register = conditionRegister.GetRegisterByType(condition.GetType());

                    Guid guid = p_register.CreateRuntimeRegister(register);
                    // Captures this iteration's condition, so each register's save callback writes
                    // the state of its own condition.
                    p_register.SubscribeRuntimeRegisterSaveCallback(guid, register => condition.Save(register));
                }
            }

            public void Load(ILoadRegisterController p_register, EffectsDatabaseSO p_effectsDatabase,
                IProjectContainer p_container)
            {
                // The container is always the player's, whatever it was when saved.
                _container = p_container.Player;
                _conditions =  Array.Empty<ICondition>();

                TypesRegistersData<ICondition> registers = p_effectsDatabase.SaveRegisters.ConditionRegisters;
                p_register.SubscribeRuntimeRegisterLoadCallback(register =>
                {
                    // Needs each condition type to have a public parameterless constructor; the
                    // new instance then reads its saved state from the register.
                    ICondition condition = (ICondition)Activator.CreateInstance(registers.GetTypeByRegister(register.Definition));
                    condition.Load(register);

                    // Grows the array by one for each register, in callback order; two registers
                    // take it from 0 to 1 to 2 elements.
                    Array.Resize(ref _conditions, _conditions.Length + 1);
                    _conditions[^1] = condition;
                });
            }
        }

        /// <summary>
        /// Holds no values, so Copy only returns a fresh empty instance.
        /// </summary>
        public class Parameters : IEffectParameters
        {
            public IEffectParameters Copy() => new Parameters();
        }
    }
}
