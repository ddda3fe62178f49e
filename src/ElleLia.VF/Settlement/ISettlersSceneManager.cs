/*
 * Exposes the names of the settlers that are alive.
 */
using System.Collections.Generic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlersSceneManager
    {
        IReadOnlyCollection<string> AliveSettlers { get; }
    }
}
