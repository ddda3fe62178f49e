/*
 * Base for one achievement's watcher. Subclasses hook game events, keep and save their progress,
 * and call Unlock, which runs the action from the args.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>Follows the game for one achievement and unlocks it.</summary>
    public abstract class AchievementController
    {
        private readonly Action _unlock;

        protected AchievementController(AchievementControllerArgs p_args)
        {
            Container = p_args.Container;
            _unlock = p_args.Unlock;
        }

        protected ISceneContainer Container { get; }

        public abstract void Initialize();
        public abstract void Dispose();
        public abstract void AttachEvents();
        public abstract void DetachEvents();
        public abstract string GetSaveRegisterID();
        public abstract void Save(ISaveRegisterController p_register);
        public abstract void Load(ILoadRegisterController p_register);

        /// <summary>Clears what the controller has seen; done before a load.</summary>
        internal void ResetProgress() => OnReset();

        /// <summary>
        /// Empty by default. Override it to clear progress, so a load starts from nothing instead
        /// of adding to the current state.
        /// </summary>
        protected virtual void OnReset()
        {
        }

        protected void Unlock() => _unlock();
    }
}
