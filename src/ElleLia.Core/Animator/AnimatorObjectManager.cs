/*
 * Exposes the Animator given at construction to the other elements of an object's container, in
 * which the base constructor registers this manager.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Animator.Logic
{
    public class AnimatorObjectManager : LogicManager<IObjectContainer>, IAnimatorObjectManager
    {
        public AnimatorObjectManager(IObjectContainer p_container, UnityEngine.Animator p_animator) : base(p_container)
        {
            Animator = p_animator;
        }

        public UnityEngine.Animator Animator { get; }
    }
}
