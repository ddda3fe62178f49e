using System;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>A quest node that acts once when the quest reaches it, then hands on to the next node.</summary>
    [Serializable]
    public abstract class LogicNode
    {
        internal void Execute(IObjectContainer p_playerContainer) => OnExecute(p_playerContainer);

        protected abstract void OnExecute(IObjectContainer p_playerContainer);
    }
}
