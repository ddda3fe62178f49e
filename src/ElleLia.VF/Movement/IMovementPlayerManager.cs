/*
 * Lets other code freeze or unfreeze the player's movement.
 */
namespace ElleLia.VF.Movement.Logic
{
    public interface IMovementPlayerManager
    {
        void ToggleFreeze(bool p_isFrozen);
    }
}
