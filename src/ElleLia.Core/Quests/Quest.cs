/*
 * Steps a quest through its nodes by _index. Start must come before Load, since it sets the player
 * both use. Run executes logic nodes up to the next quest node, then initializes, hooks and
 * enables that node. When the node raises OnProcess, the handler unhooks it and moves on.
 * OnChanged fires at each stop and each node update, including when the quest completes.
 */
using System;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using Sirenix.Serialization;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// Runs its nodes (quest nodes and logic nodes) in order, and saves each quest node under a register of its own; on
    /// load, the logic nodes before the loaded node run again, in order, as reaching them did.
    /// </summary>
    [Serializable]
    public class Quest
    {
        [SerializeField]
        private string _name;

        [OdinSerialize]
        private object[] _nodes = Array.Empty<object>();

        private IObjectContainer _player;
        /// <summary>
        /// Index into _nodes of the current node; it equals _nodes.Length once the quest is
        /// completed.
        /// </summary>
        private int _index;

        public event Action<Quest> OnChanged;

        public string Name => _name;

        /// <summary>
        /// This is null when the quest is completed or when the entry at the index isn't a
        /// QuestNode.
        /// </summary>
        public QuestNode CurrentNode => _index < _nodes.Length ? _nodes[_index] as QuestNode : null;

        public bool IsCompleted => _index >= _nodes.Length;

        internal void Start(IObjectContainer p_player)
        {
            _player = p_player;
            _index = 0;
            Run(true);
        }

        internal void Stop()
        {
            if (CurrentNode != null)
            {
                CurrentNode.OnUpdate -= NodeUpdateHandler;
                CurrentNode.OnProcess -= NodeProcessHandler;
                CurrentNode.Disable(_player);
            }
        }

        internal void Save(ISaveRegisterController p_register)
        {
            // Slot 0 holds the index that Load reads back.
            p_register.SetValue(0, _index);
            p_register.RemoveAllRuntimeElements();

            foreach (QuestNode node in _nodes.OfType<QuestNode>())
            {
                Guid guid = p_register.CreateRuntimeRegister(node.RegisterID);
                // Registers are made in node order, which Load relies on.
                p_register.SubscribeRuntimeRegisterSaveCallback(guid, node.Save);
            }
        }

        internal void Load(ILoadRegisterController p_register)
        {
            Stop();
            _index = p_register.GetValue<int>(0);

            // For example, nodes [L0, Q0, L1, Q1] with a saved index of 3 run L0, then L1.
            foreach (LogicNode logicNode in _nodes.Take(_index).OfType<LogicNode>())
            {
                logicNode.Execute(_player);
            }

            QuestNode[] nodes = _nodes.OfType<QuestNode>().ToArray();
            int nodeIndex = 0;
            // nodeIndex counts the calls, so the n-th loaded register goes to the n-th quest node,
            // in the order Save made them.
            p_register.SubscribeRuntimeRegisterLoadCallback(p_nodeRegister => nodes[nodeIndex++].Load(p_nodeRegister));

            // False keeps the loaded node data by skipping Reset.
            Run(false);
        }

        private void Run(bool p_resetData)
        {
            while (_index < _nodes.Length && _nodes[_index] is LogicNode logicNode)
            {
                logicNode.Execute(_player);
                _index++;
            }

            QuestNode node = CurrentNode;
            OnChanged?.Invoke(this);

            if (node == null)
            {
                return;
            }

            // The order is Initialize, then Reset on a fresh start, then the hooks, then Enable.
            node.Initialize(_player);
            if (p_resetData)
            {
                node.Reset();
            }

            node.OnUpdate += NodeUpdateHandler;
            node.OnProcess += NodeProcessHandler;
            node.Enable(_player);
        }

        private void NodeUpdateHandler(QuestNode p_node) => OnChanged?.Invoke(this);

        private void NodeProcessHandler(QuestNode p_node)
        {
            // Stop unhooks the finished node, so it can't advance the quest again.
            Stop();
            _index++;
            Run(true);
        }
    }
}
