/*
 * Holds the settler names given at construction; passing none gives an empty collection, and
 * nothing here changes it.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>The settlement's alive settlers, by name.</summary>
    public class SettlersSceneManager : LogicManager<ISceneContainer>, ISettlersSceneManager
    {
        public SettlersSceneManager(ISceneContainer p_container, params string[] p_settlers) : base(p_container)
        {
            // The array is kept by reference, not copied.
            AliveSettlers = p_settlers;
        }

        public IReadOnlyCollection<string> AliveSettlers { get; }
    }
}
