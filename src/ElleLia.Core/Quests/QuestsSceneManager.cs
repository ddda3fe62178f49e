/*
 * Starts every scene quest for the project's player when the scene initializes and stops them on
 * dispose. The quests are stored under one save register, with one runtime register per quest.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>Starts the scene's quests for the player, and saves and loads them.</summary>
    public class QuestsSceneManager : LogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        private readonly SaveContainerElementRef _saveRef;
        private ISaveSceneManager _saveManager;

        public QuestsSceneManager(ISceneContainer p_container, Quest[] p_quests, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            Quests = p_quests;
            _saveRef = p_saveRef;
        }

        public IReadOnlyList<Quest> Quests { get; }

        public void InitializeElement()
        {
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveRef, Save, Load);

            foreach (Quest quest in Quests)
            {
                quest.Start(Container.Project.Player);
            }
        }

        public void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveRef, Save, Load);

            foreach (Quest quest in Quests)
            {
                quest.Stop();
            }
        }

        private void Save(ISaveRegisterController p_register)
        {
            p_register.RemoveAllRuntimeElements();

            foreach (Quest quest in Quests)
            {
                // RemoveAllRuntimeElements above drops the registers of an earlier save, so each
                // save makes one register per quest, named after it. The register runs the quest's
                // own Save when it is saved.
                Guid guid = p_register.CreateRuntimeRegister(quest.Name);
                p_register.SubscribeRuntimeRegisterSaveCallback(guid, quest.Save);
            }
        }

        private void Load(ILoadRegisterController p_register)
        {
            // Loading goes by position. The lambda captures this counter and advances it once per
            // runtime register, so register 0 feeds Quests[0], register 1 feeds Quests[1], and so
            // on. The quest order must match the order used when saving.
            int questIndex = 0;
            p_register.SubscribeRuntimeRegisterLoadCallback(p_questRegister => Quests[questIndex++].Load(p_questRegister));
        }
    }
}
