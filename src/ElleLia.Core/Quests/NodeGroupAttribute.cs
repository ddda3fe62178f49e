using System;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>The group a node is listed under in the quest editor.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NodeGroupAttribute : Attribute
    {
        /// <summary>
        /// Only classes take it; the group name is stored as given.
        /// </summary>
        public NodeGroupAttribute(string p_group)
        {
            Group = p_group;
        }

        public string Group { get; }
    }
}
