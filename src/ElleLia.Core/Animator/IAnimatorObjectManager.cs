/*
 * Lets elements fetch an object's Animator without the concrete manager.
 */
namespace ElleLia.Core.Animator.Logic
{
    public interface IAnimatorObjectManager
    {
        UnityEngine.Animator Animator { get; }
    }
}
