/*
 * Base for a quest objective that a quest drives through internal calls. Each internal member only
 * forwards to a protected hook that a subclass implements, so this assembly decides when
 * initialize, enable, disable, reset, save and load happen, while subclasses decide what they do.
 * A subclass reports progress by calling PublishOnUpdate or PublishOnProcess, which raise the
 * internal events with the node itself as the argument.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Languages.Data;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>A quest objective: the quest waits on it until it publishes that it is done.</summary>
    [Serializable]
    public abstract class QuestNode
    {
        [SerializeField]
        private string _objectiveKey;

        internal event Action<QuestNode> OnUpdate;
        internal event Action<QuestNode> OnProcess;

        public virtual string GetObjectiveText()
        {
            // Looks up the objective key in the "Quests" table and fills its placeholders from
            // GetLocalizedArgs. With the default empty array, the text must have no placeholders,
            // or string.Format throws.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _objectiveKey), GetLocalizedArgs());
        }

        internal void Initialize(IObjectContainer p_playerContainer) => OnInitialize(p_playerContainer);
        internal void Enable(IObjectContainer p_playerContainer) => OnEnabled(p_playerContainer);
        internal void Disable(IObjectContainer p_playerContainer) => OnDisabled(p_playerContainer);
        internal void Reset() => ResetData();
        internal string RegisterID => SaveRegisterGuid();
        internal void Save(ISaveRegisterController p_register) => OnSave(p_register);
        internal void Load(ILoadRegisterController p_register) => OnLoad(p_register);

        protected abstract void OnInitialize(IObjectContainer p_playerContainer);
        protected abstract void OnEnabled(IObjectContainer p_playerContainer);
        protected abstract void OnDisabled(IObjectContainer p_playerContainer);
        protected abstract void ResetData();
        protected abstract string SaveRegisterGuid();
        protected abstract void OnSave(ISaveRegisterController p_register);
        protected abstract void OnLoad(ILoadRegisterController p_register);

        protected virtual object[] GetLocalizedArgs() => Array.Empty<object>();

        protected void PublishOnUpdate() => OnUpdate?.Invoke(this);

        protected void PublishOnProcess() => OnProcess?.Invoke(this);
    }
}
