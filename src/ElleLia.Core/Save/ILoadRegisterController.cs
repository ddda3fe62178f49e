/*
 * Read side of a save register: values by index, and a callback run on each of its runtime
 * registers.
 */
using System;
using ElleLia.Core.Save.Data;

namespace ElleLia.Core.Save.Logic
{
    public interface ILoadRegisterController
    {
        RegisterDefinitionSO Definition { get; }

        T GetValue<T>(uint p_index);
        void SubscribeRuntimeRegisterLoadCallback(Action<ILoadRegisterController> p_callback);
    }
}
