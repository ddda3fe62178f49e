/*
 * Stores the player's frozen flag. ToggleFreeze sets the flag to the value it is given instead of
 * flipping it, so repeated calls with true keep the player frozen.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Movement.Logic
{
    /// <summary>The player's movement; a frozen player does not move.</summary>
    public class MovementPlayerManager : LogicManager<IObjectContainer>, IMovementPlayerManager
    {
        public MovementPlayerManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public bool IsFrozen { get; private set; }

        public void ToggleFreeze(bool p_isFrozen)
        {
            IsFrozen = p_isFrozen;
        }
    }
}
