/*
 * An effect condition that becomes met when a given ritual's effect ends. On each custom time tick
 * it reports the share of the effect's duration still remaining as progress. It can be built with
 * a ritual config or restored from a save, which keeps only the ritual's ID, and the config is
 * then looked up again in Activate. Activate subscribes to the rituals manager's end event and the
 * time manager's tick, and Deactivate removes both subscriptions.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Effects.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.Time.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Data;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    public class RitualEffectCondition : ICondition, IProgressCondition
    {
        private RitualsSceneManager      _ritualsSceneManager;
        private IDateTimeSceneManager    _dateTimeSceneManager;
        private ITimeSceneManager        _timeSceneManager;
        private RituralConfigSO          _ritualConfig;
        private UintID                   _loadedRitualID;
        private RitualData               _ritualData;

        private bool _isMet;

        public bool IsMet => _isMet;
        public bool KeyCondition => true;
        
        public float Progress { get; private set; }
        
        public event Action OnProcess;
        public event Action OnMet;

        public RitualEffectCondition(RituralConfigSO p_ritualConfig)
        {
            _ritualConfig = p_ritualConfig;
        }

        public RitualEffectCondition() { }

        public override string ToString()
            => "Ritual Effect OnDisableCondition";

        public void Activate(IObjectContainer p_container)
        {
            // When there is neither a config nor a loaded ID, nothing can be tracked, so the
            // condition is marked met at once and raises OnMet.
            if (_ritualConfig == null)
            {
                if (_loadedRitualID == default)
                {
                    Debug.LogError("Ritual config is null and there is no loaded id!");
                    _isMet = true;
                    OnMet?.Invoke();
                    return;
                }
                
                _ritualConfig = p_container.Scene.Project.Databases.GetDatabaseElement<RituralConfigSO>(_loadedRitualID, false);
                
                if (_ritualConfig == null)
                {
                    Debug.LogError($"Failed to get config from loaded ID \"{_loadedRitualID.ToHex()}\"!");
                    _isMet = true;
                    OnMet?.Invoke();
                    return;
                }
            }

            _ritualsSceneManager = p_container.Scene.GetElement<RitualsSceneManager>(true);
            // Unsubscribing first stops a repeated Activate from attaching the handler twice.
            _ritualsSceneManager.OnRitualEffectEnded -= RitualEffectEnded;
            _ritualsSceneManager.OnRitualEffectEnded += RitualEffectEnded;
            // The indexer expects the ritual to already have an active effect entry. That entry
            // supplies the end minute and total hours used by Tick.
            _ritualData           = _ritualsSceneManager.ActiveRitualsEffectsWithEndMinute[_ritualConfig];

            _dateTimeSceneManager = p_container.Scene.GetElement<IDateTimeSceneManager>(true);
            _timeSceneManager     = p_container.Scene.GetElement<ITimeSceneManager>(true);
            _timeSceneManager.OnCustomTick -= Tick;
            _timeSceneManager.OnCustomTick += Tick;

            // Activation always starts the condition unmet, overriding any flag restored by Load.
            _isMet = false;
        }

        public void Deactivate(IObjectContainer p_container)
        {
            // A null manager means Activate returned early, so nothing was subscribed.
            if (_ritualsSceneManager == null)
                return;

            _ritualsSceneManager.OnRitualEffectEnded -= RitualEffectEnded;
            _timeSceneManager.OnCustomTick           -= Tick;
        }

        public ICondition Copy()
            => new RitualEffectCondition(_ritualConfig) { _loadedRitualID = _loadedRitualID };

        private void Tick()
        {
            if (_isMet || _ritualData == null)
                return;
            
            // Progress is the remaining fraction of the effect. With EndMinute 600, current minute
            // 480 and TotalHours 4, hours is 2 and Progress is 0.5, falling toward 0 as the end
            // approaches.
            float hours = (_ritualData.EndMinute - _dateTimeSceneManager.Day.TotalGameMinutes) / 60f;
            
            Progress = hours / _ritualData.TotalHours;
            
            OnProcess?.Invoke();
        }
        
        private void RitualEffectEnded(GodDefinitionSO p_god, RituralConfigSO p_ritual)
        {
            // Only the tracked ritual completes the condition, and the god argument is ignored.
            if (p_ritual == _ritualConfig)
            {
                _isMet = true;
                OnMet?.Invoke();
            }
        }

        public void Save(ISaveRegisterController p_register)
        {
            // Slot 0 holds the ritual ID and slot 1 the met flag, in the same order Load reads
            // them.
            p_register.SetValue(0, _ritualConfig.ElementID);
            p_register.SetValue(1, _isMet);
        }

        public void Load(ILoadRegisterController p_register)
        {
            _loadedRitualID = p_register.GetValue<UintID>(0);
            _isMet          = p_register.GetValue<bool>(1);
        }
    }
}
