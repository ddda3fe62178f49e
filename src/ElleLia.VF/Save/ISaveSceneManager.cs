/*
 * Lets an element hook save and load callbacks under an ID; unsubscribing needs the same ID and
 * the same two delegates.
 */
using System;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveSceneManager
    {
        void SubscribeRegister(SaveContainerElementRef p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        void UnsubscribeRegister(SaveContainerElementRef p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
    }
}
