/*
 * Makes one controller per scheme on initialize, in scheme order, so _controllers[i] belongs to
 * _schemes[i] and an index into the scheme array also addresses the controller. Each controller
 * saves in its own register, named by its ID. The manager's own register holds the unlocked
 * schemes as indexes into the scheme array. Unlocking detaches the controller's events, so dispose
 * detaches only the ones still attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>Makes the controllers from their schemes, runs them, records what they unlock, and saves them.</summary>
    public class AchievementsSceneManager : LogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        private readonly AchievementSchemeSO[] _schemes;
        private readonly SaveContainerElementRef _saveRef;
        private readonly List<(SaveContainerElementRef Ref, AchievementController Controller, Action<ILoadRegisterController> Load)> _controllers = new();
        private readonly List<AchievementSchemeSO> _unlocked = new List<AchievementSchemeSO>();
        private ISaveSceneManager _saveManager;

        public AchievementsSceneManager(ISceneContainer p_container, AchievementSchemeSO[] p_schemes, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            _schemes = p_schemes;
            _saveRef = p_saveRef;
        }

        public event Action<AchievementSchemeSO> OnAchievementUnlocked;

        public IReadOnlyList<AchievementSchemeSO> Unlocked => _unlocked;

        public void InitializeElement()
        {
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveRef, Save, Load);

            foreach (AchievementSchemeSO scheme in _schemes)
            {
                AchievementController controller = scheme.CreateController(new AchievementControllerArgs(Container, () => UnlockHandler(scheme)));
                SaveContainerElementRef controllerRef = new SaveContainerElementRef(controller.GetSaveRegisterID());
                // Kept in the tuple so DisposeElement can unsubscribe the same delegate subscribed
                // here. The reset before Load makes a loaded state replace progress rather than
                // add to it.
                Action<ILoadRegisterController> load = p_register =>
                {
                    controller.ResetProgress();
                    controller.Load(p_register);
                };
                _controllers.Add((controllerRef, controller, load));

                controller.Initialize();
                controller.AttachEvents();
                _saveManager.SubscribeRegister(controllerRef, controller.Save, load);
            }
        }

        public void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveRef, Save, Load);

            for (int i = 0; i < _controllers.Count; i++)
            {
                _saveManager.UnsubscribeRegister(_controllers[i].Ref, _controllers[i].Controller.Save, _controllers[i].Load);
                // Unlocked controllers were detached when they were unlocked or loaded, so only
                // the others are detached here.
                if (!_unlocked.Contains(_schemes[i]))
                {
                    _controllers[i].Controller.DetachEvents();
                }
                _controllers[i].Controller.Dispose();
            }
        }

        private void UnlockHandler(AchievementSchemeSO p_scheme)
        {
            // A second unlock of the same scheme returns here, so the event fires once per scheme.
            if (_unlocked.Contains(p_scheme))
            {
                return;
            }

            _unlocked.Add(p_scheme);
            _controllers[Array.IndexOf(_schemes, p_scheme)].Controller.DetachEvents();
            OnAchievementUnlocked?.Invoke(p_scheme);
        }

        private void Save(ISaveRegisterController p_register)
        {
            // Saved as positions in the scheme array, in unlock order. For example, unlocking B
            // then A from [A, B, C] saves [1, 0]. The scheme array must keep its order between
            // save and load.
            p_register.SetValue(0, _unlocked.Select(p_scheme => Array.IndexOf(_schemes, p_scheme)).ToArray());
        }

        private void Load(ILoadRegisterController p_register)
        {
            // A missing value reads as null and loads nothing. Loading only adds unlocks and
            // detaches their controllers; it does not raise OnAchievementUnlocked.
            foreach (int index in p_register.GetValue<int[]>(0) ?? Array.Empty<int>())
            {
                if (!_unlocked.Contains(_schemes[index]))
                {
                    _unlocked.Add(_schemes[index]);
                    _controllers[index].Controller.DetachEvents();
                }
            }
        }
    }
}
