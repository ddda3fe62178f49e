/*
 * A quest objective that counts how many times a chosen ritual's effect ends, optionally only for
 * one god. It reports progress once the count reaches the configured amount. The rituals manager
 * is fetched in OnInitialize, and its end event is subscribed only while the node is enabled. The
 * counter is reset, saved and loaded through the base quest node hooks.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Languages.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Gods.Data;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    public class RitualQuestNode : QuestNode
    {
        private static readonly string _key = "ritual";

        [SerializeField]
        private RituralConfigSO _config;

        [SerializeField]
        private GodDefinitionSO _godDefinition;

        [SerializeField]
        private int _amount = 1;

        private int _counter;
        private IRitualsSceneManager _ritualsManager;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _ritualsManager = p_playerContainer.Scene.GetElement<IRitualsSceneManager>(true);
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _ritualsManager.OnRitualEffectEnded += RitualEndedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _ritualsManager.OnRitualEffectEnded -= RitualEndedHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void RitualEndedHandler(GodDefinitionSO p_godDefinition, RituralConfigSO p_config)
        {
            // Rituals are matched by element ID, and leaving the god unset accepts any god.
            if (p_config.ElementID != _config.ElementID)
                return;

            if (_godDefinition != null && _godDefinition != p_godDefinition)
                return;

            _counter++;
            PublishOnUpdate();

            // Every ending past the amount raises the process notification again. For example,
            // with an amount of 2, both the second and the third ending raise it.
            if (_counter >= _amount)
                PublishOnProcess();
        }

        public override string GetObjectiveText()
        {
            string ritualName = _config.Name;

            if (_godDefinition != null)
                ritualName += $" ({_godDefinition.Name})";

            // The localized pattern receives the ritual name, with the god in parentheses when one
            // is set, as {0}, the counter as {1} and the amount as {2}.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _key), ritualName, _counter, _amount);
        }

        protected override string SaveRegisterGuid()
            => "b3178da7-9fbf-4b16-89ef-90e10b95af71";

        protected override void OnSave(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _counter);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0);
        }
    }

}
