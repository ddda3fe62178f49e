/*
 * Holds save and load callbacks, each under the ID of its reference. Save makes one register per
 * entry and runs that entry's save callback into it. Both Save and Load loop over a copy of the
 * list, so a callback may subscribe or unsubscribe while they run.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>Saves the scene into a tree of registers kept in memory, and loads it back.</summary>
    public class SaveSceneManager : LogicManager<ISceneContainer>, ISaveSceneManager
    {
        /// <summary>
        /// Entries are not unique: the same ID may be subscribed more than once.
        /// </summary>
        private readonly List<(string ID, Action<ISaveRegisterController> Save, Action<ILoadRegisterController> Load)> _registers = new();

        public SaveSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void SubscribeRegister(SaveContainerElementRef p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            _registers.Add((p_ref.ID, p_save, p_load));
        }

        public void UnsubscribeRegister(SaveContainerElementRef p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            // An entry matches only when the ID is the same and both delegates are equal, that is,
            // the same method on the same target, so pass the exact delegates used to subscribe.
            _registers.RemoveAll(p_register => p_register.ID == p_ref.ID && p_register.Save == p_save && p_register.Load == p_load);
        }

        public Dictionary<string, SaveRegister> Save()
        {
            Dictionary<string, SaveRegister> saveFile = new Dictionary<string, SaveRegister>();

            foreach ((string id, Action<ISaveRegisterController> save, _) in _registers.ToArray())
            {
                SaveRegister register = new SaveRegister(id);
                register.Save(save);
                // When two entries share an ID, the later one overwrites the earlier: IDs A, B, A
                // give a two-entry file whose A register comes from the second A.
                saveFile[id] = register;
            }

            return saveFile;
        }

        /// <summary>Calls each subscribed load callback, in the order of subscription, with what was saved under its ID.</summary>
        public void Load(IReadOnlyDictionary<string, SaveRegister> p_saveFile)
        {
            foreach ((string id, _, Action<ILoadRegisterController> load) in _registers.ToArray())
            {
                // IDs missing from the file are skipped and their load callback is not called;
                // entries that share an ID all get the same register.
                if (p_saveFile.TryGetValue(id, out SaveRegister register))
                {
                    load(register);
                }
            }
        }
    }
}
