/*
 * Asset, created from the Databases menu, that holds the save registers for condition types;
 * EffectsSceneManager fetches it from the project's databases and hands it to each effect's Save
 * and Load.
 */
using System;
using ElleLia.Core.Save.Data;
using UnityEngine;

namespace ElleLia.Core.Effects.Data
{
    [CreateAssetMenu(menuName = "Databases/Effects Database")]
    public class EffectsDatabaseSO : ScriptableObject
    {
        [SerializeField]
        private EffectsSaveRegisters _saveRegisters = new EffectsSaveRegisters();

        public EffectsSaveRegisters SaveRegisters => _saveRegisters;
    }

    [Serializable]
    public class EffectsSaveRegisters
    {
        [SerializeField]
        private TypesRegistersData<ICondition> _conditionRegisters = new TypesRegistersData<ICondition>();

        public TypesRegistersData<ICondition> ConditionRegisters => _conditionRegisters;
    }
}
