/*
 * Quest node that switches the rituals happiness modifier on or off; while it is off, the rituals
 * manager contributes zero happiness.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Gods.Logic;
using UnityEngine;

namespace ElleLia.VF.Gods.Quests.Logic
{
    [NodeGroup("Rituals")]
    internal class ToggleRitualsHappinessModifierLogicNode : LogicNode
    {
        [SerializeField]
        private bool _enabled;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            IRitualsSceneManager ritualsManager = p_playerContainer.Scene.GetElement<IRitualsSceneManager>(true);
            // The value stays until another node sets it again.
            ritualsManager.EnabledHappinessModifier = _enabled;
        }
    }
}
