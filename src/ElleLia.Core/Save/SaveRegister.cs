/*
 * In-memory node of the save tree, used on both the save and load side. Values sit in a dictionary
 * by index. Child runtime registers are kept in creation order and identified by a Guid made per
 * instance. Save runs this register's callback first. A callback that creates runtime registers
 * and subscribes their callbacks therefore has those children saved right after it, depth first.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Save.Data;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>A node of the save tree kept in memory: values by index, and runtime registers below it.</summary>
    public class SaveRegister : ISaveRegisterController, ILoadRegisterController
    {
        private readonly Dictionary<uint, object> _values = new Dictionary<uint, object>();
        private readonly List<SaveRegister> _runtimeRegisters = new List<SaveRegister>();
        private readonly Guid _guid = Guid.NewGuid();
        private Action<ISaveRegisterController> _saveCallback;

        public SaveRegister(string p_id, RegisterDefinitionSO p_definition = null)
        {
            ID = p_id;
            Definition = p_definition;
        }

        public string ID { get; }

        public RegisterDefinitionSO Definition { get; }

        public void SetValue<T>(uint p_index, T p_value)
        {
            _values[p_index] = p_value;
        }

        public T GetValue<T>(uint p_index)
        {
            // A missing index gives default(T), for example 0 for ulong or null for an array. A
            // stored value is cast back, so it must be read as the type it was written with.
            return _values.TryGetValue(p_index, out object value) ? (T)value : default;
        }

        public void RemoveAllRuntimeElements()
        {
            _runtimeRegisters.Clear();
        }

        public Guid CreateRuntimeRegister(string p_registerID)
        {
            return AddRuntimeRegister(new SaveRegister(p_registerID));
        }

        public Guid CreateRuntimeRegister(RegisterDefinitionSO p_definition)
        {
            // The child's ID is the definition asset's object name.
            return AddRuntimeRegister(new SaveRegister(p_definition.name, p_definition));
        }

        public void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback)
        {
            _runtimeRegisters.Find(p_register => p_register._guid == p_registerGuid)._saveCallback = p_callback;
        }

        public void SubscribeRuntimeRegisterLoadCallback(Action<ILoadRegisterController> p_callback)
        {
            // Runs the callback right away on each runtime register, in creation order. It
            // iterates over a copy of the list, so callbacks may change the list.
            foreach (SaveRegister register in _runtimeRegisters.ToArray())
            {
                p_callback(register);
            }
        }

        /// <summary>Runs the save callback on this register, then the callbacks of the runtime registers it created.</summary>
        public void Save(Action<ISaveRegisterController> p_callback)
        {
            p_callback?.Invoke(this);

            foreach (SaveRegister register in _runtimeRegisters.ToArray())
            {
                register.Save(register._saveCallback);
            }
        }

        private Guid AddRuntimeRegister(SaveRegister p_register)
        {
            _runtimeRegisters.Add(p_register);
            return p_register._guid;
        }
    }
}
