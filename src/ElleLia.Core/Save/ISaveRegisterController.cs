/*
 * Write side of a save register: values by index, and child runtime registers with their own save
 * callbacks, found again by the Guid returned on creation.
 */
using System;
using ElleLia.Core.Save.Data;

namespace ElleLia.Core.Save.Logic
{
    public interface ISaveRegisterController
    {
        void SetValue<T>(uint p_index, T p_value);
        void RemoveAllRuntimeElements();
        Guid CreateRuntimeRegister(string p_registerID);
        Guid CreateRuntimeRegister(RegisterDefinitionSO p_definition);
        void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback);
    }
}
