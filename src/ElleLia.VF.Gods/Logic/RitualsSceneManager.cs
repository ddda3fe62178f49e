/*
 * Runs rituals during a scene and keeps their timed effects alive across game time and saves.
 * InitializeElement resolves the scene managers it depends on, so it must run before any ritual is
 * processed; it also registers save and load callbacks, adds itself as a happiness modifier and
 * creates an effects controller for each ritual in the database. ProcessRitual applies a ritual's
 * effects, schedules a date-time timer keyed by the ritual and records it as active; the timer
 * later calls the end handler, which removes the effects, notifies the player and raises
 * OnRitualEffectEnded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Effects.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Gods.Logic
{
    public class RitualsSceneManager : LogicManager<ISceneContainer>, IRitualsSceneManager, IGlobalHappinessModifier
    {
        /// <summary>
        /// Builds a new list cast to the interface on every call, so adding to or removing from the
        /// result does not change the registered altars.
        /// </summary>
        public List<IAltarObjectManager> AltarObjectManagers => _altarObjectManagers.Cast<IAltarObjectManager>().ToList();
        public IReadOnlyDictionary<RituralConfigSO, RitualData> ActiveRitualsEffectsWithEndMinute => _activeRitualsEffects;
        public bool EnabledHappinessModifier { get; set; } = true;

        public event Action<GodDefinitionSO, RituralConfigSO> OnRitualPerformed;
        public event Action<AltarObjectManager> OnUserChangedState;
        public event Action<GodDefinitionSO, RituralConfigSO> OnRitualEffectEnded;

        private readonly LocalizedString _endRitualEffectNotification;
        private readonly AK.Wwise.Event _endRitualEffectNotificationSfx;
        private readonly SaveContainerElementRef _saveRef;
        private readonly List<AltarObjectManager> _altarObjectManagers;
        /// <summary>
        /// Keyed by ritual config, so a ritual has at most one active entry at a time;
        /// ProcessRitual and Load write it, and ClearRitualsEffects empties it.
        /// </summary>
        private readonly Dictionary<RituralConfigSO, RitualData> _activeRitualsEffects;
        
        private IDateTimeSceneManager _dateTimeSceneManager;
        private IEffectsSceneManager _effectsSceneManager;
        private IRitualsSceneManager _ritualsSceneManagerImplementation;
        private ISaveSceneManager _saveManager;
        private ISettlersSceneManager _settlersManager;
        private IHappinessSceneManager _happinessManager;
        private INotificationSceneManager _notificationsManager;
        private Core.Audio.Logic.ISceneAudioManager _audioManager;

        public RitualsSceneManager(ISceneContainer p_container, LocalizedString p_endRitualEffectNotification, AK.Wwise.Event p_endRitualEffectNotificationSfx, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            _altarObjectManagers = new List<AltarObjectManager>();
            _activeRitualsEffects = new Dictionary<RituralConfigSO, RitualData>();

            _endRitualEffectNotification = p_endRitualEffectNotification;
            _endRitualEffectNotificationSfx = p_endRitualEffectNotificationSfx;
            _saveRef = p_saveRef;
        }

        public void InitializeElement()
        {
            _dateTimeSceneManager = Container.GetElement<IDateTimeSceneManager>(true);
            _effectsSceneManager = Container.GetElement<IEffectsSceneManager>(true);
            _settlersManager = Container.GetElement<ISettlersSceneManager>(true);
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _happinessManager = Container.GetElement<IHappinessSceneManager>(true);
            _notificationsManager = Container.GetElement<INotificationSceneManager>(true);
            _audioManager = Container.GetElement<Core.Audio.Logic.ISceneAudioManager>(true);

            _saveManager.SubscribeRegister(_saveRef, Save, Load);
            _happinessManager.AddHappinessModifier(this);

            RitualsDatabaseSO ritualsDatabase = Container.Project.Databases.GetElement<RitualsDatabaseSO>(true);
            // Each ritual's effect definition gets its own controller before any ritual can add
            // that effect to the player.
            foreach (RituralConfigSO ritual in ritualsDatabase.Elements)
            {
                _effectsSceneManager.AddEffectsController(new RitualEffectsController(Container, ritual.EffectDefinition));
            }
        }

        public void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveRef, Save, Load);
            _happinessManager?.RemoveHappinessModifier(this);
        }

        public void ProcessRitual(GodDefinitionSO p_god, RituralConfigSO p_ritual, int p_totalDurationInHours)
        {
            // Performing a ritual that is still active first strips its current effects and
            // cancels its timer, so the new run restarts the duration instead of stacking a second
            // set.
            if(_activeRitualsEffects.ContainsKey(p_ritual))
            {
                foreach (IRitualEffect ritualEffect in p_ritual.RitualsEffects)
                {
                    ritualEffect.Remove(Container, p_god);
                }
                
                _dateTimeSceneManager.ClearPublisherTimers(p_ritual, false);
                _activeRitualsEffects.Remove(p_ritual);
            }
            
            foreach (IRitualEffect ritualEffect in p_ritual.RitualsEffects)
            {
                ritualEffect.Apply(Container, p_god);
            }

            // Zero hours means an instant ritual: the effects applied above are ended right away
            // by the end handler, which also shows the end notification; no timer or active entry
            // is created.
            if (p_totalDurationInHours == 0)
            {
                _happinessManager.ForceHappinessCalculation();
                OnEndRitualEffectHandler(p_god, p_ritual);
            }
            else
            {
                // Duration is converted to game minutes and added to the current minute, e.g. at
                // minute 1000 with 3 hours the end is 1000 + 180 = 1180.
                ulong endMinute = _dateTimeSceneManager.Day.TotalGameMinutes + (uint)(60u * p_totalDurationInHours);
                // The ritual is the timer's publisher key, which is what ClearPublisherTimers uses
                // to cancel it.
                _dateTimeSceneManager.CreateTimer(endMinute, p_ritual, () => OnEndRitualEffectHandler(p_god, p_ritual));
                _activeRitualsEffects[p_ritual] = new RitualData(endMinute, p_totalDurationInHours, p_god);
                _happinessManager.ForceHappinessCalculation();

                // The player effect is gated by a RitualEffectCondition for this ritual and is
                // removed again in the end handler.
                _effectsSceneManager.AddEffect(Container.Project.Player, new ICondition[] { new RitualEffectCondition(p_ritual) }, p_ritual.EffectDefinition, new RitualEffect.Parameters());
            }

            OnRitualPerformed?.Invoke(p_god, p_ritual);
        }

        public void ClearRitualsEffects()
        {
            // Keys are copied to an array first, so the loop stays valid even if clearing timers
            // changes the dictionary.
            foreach (RituralConfigSO rituralConfig in _activeRitualsEffects.Keys.ToArray())
            {
                _dateTimeSceneManager.ClearPublisherTimers(rituralConfig, true);
            }
            
            _activeRitualsEffects.Clear();
            _happinessManager.ForceHappinessCalculation();
        }

        public void AddAltarObject(AltarObjectManager p_altar)
        {
            _altarObjectManagers.Add(p_altar);
        }

        public void RemoveAltarObject(AltarObjectManager p_altar)
        {
            _altarObjectManagers.Remove(p_altar);
        }

        /// <summary>
        /// Forwards an altar to OnUserChangedState; the altar panel treats null as the user leaving
        /// and any altar as entering.
        /// </summary>
        public void SetUserInAltar(AltarObjectManager p_altar)
        {
            OnUserChangedState?.Invoke(p_altar);
        }

        /// <summary>
        /// Shared end path for timers, instant rituals and loaded rituals: drops the active entry,
        /// removes each ritual effect for the god, removes the player effect only if present, then
        /// plays the optional sound and prints the localized notification.
        /// </summary>
        private void OnEndRitualEffectHandler(GodDefinitionSO p_god, RituralConfigSO p_ritual)
        {
            _activeRitualsEffects.Remove(p_ritual);
            foreach (IRitualEffect ritualEffect in p_ritual.RitualsEffects)
            {
                ritualEffect.Remove(Container, p_god);
            }
            
            if (_effectsSceneManager.HasEffect(Container.Project.Player, p_ritual.EffectDefinition))
            {
                _effectsSceneManager.RemoveEffect(Container.Project.Player, p_ritual.EffectDefinition);
            }

            _endRitualEffectNotificationSfx?.Post(Container.Project.Player.GameObject);
            _notificationsManager.Print(new DefaultNotification(_endRitualEffectNotification.GetLocalizedString()));

            OnRitualEffectEnded?.Invoke(p_god, p_ritual);
        }
        
        /// <summary>
        /// Converts total favor into a percentage of the maximum across all gods, and the happiness
        /// config maps that percentage together with the alive settler count to a faith modifier.
        /// </summary>
        public int GetHappinessModifier(HappinessSceneConfigSO p_happinessConfig)
        {
            if (EnabledHappinessModifier == false)
                return 0;
            
            int[] favourPoints = Container.GetElement<IGodsSceneManager>(true).GetFavorsPoints();
            int favourPointsTotal = favourPoints.Sum();
            int favourMaxPointsTotal = GodsSceneManager.MAX_FAVOR_POINTS * favourPoints.Length;
            
            // Example: a total of 60 out of 200 gives RoundToInt(0.3 * 100) = 30 percent.
            int result = p_happinessConfig.GetFaithModifier(_settlersManager.AliveSettlers.Count, Mathf.RoundToInt((float)favourPointsTotal / favourMaxPointsTotal * 100f));

            Debug.Log($"Rituals Happiness Modifier ({result}) Favour Points ({favourPointsTotal}/{favourMaxPointsTotal})");
            return result;
        }

        /// <summary>
        /// Stores four parallel arrays in registers 0 to 3; a dictionary's Keys and Values
        /// enumerate in the same order, so index i in each array describes the same ritual.
        /// </summary>
        private void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0u, _activeRitualsEffects.Keys.Select(x => x.ElementID).ToArray());
            p_register.SetValue(1u, _activeRitualsEffects.Values.Select(x => x.EndMinute).ToArray());
            p_register.SetValue(2u, _activeRitualsEffects.Values.Select(x => x.TotalHours).ToArray());
            p_register.SetValue(3u, _activeRitualsEffects.Values.Select(x => x.God.ElementID).ToArray());
        }

        private void Load(ILoadRegisterController p_register)
        {
            // Existing entries are dropped before restoring, so loading replaces state rather than
            // merging.
            _activeRitualsEffects.Clear();
            UintID[] activeRituals = p_register.GetValue<UintID[]>(0u);
            ulong[] endMinutes = p_register.GetValue<ulong[]>(1u);
            int[] durations = p_register.GetValue<int[]>(2u);
            UintID[] godID = p_register.GetValue<UintID[]>(3u);
            
            // Mismatched counts abort the whole load, leaving no active rituals.
            if(activeRituals.Length != endMinutes.Length || activeRituals.Length != durations.Length)
            {
                Debug.LogError($"Somehow IDs [{activeRituals.Length}], EndMinutes [{endMinutes.Length}] or TotalHours [{durations.Length}] count are not the same!");
                return;
            }

            for (int i = 0; i < activeRituals.Length; i++)
            {
                RituralConfigSO ritual = Container.Project.Databases.GetDatabaseElement<RituralConfigSO>(activeRituals[i]);
                GodDefinitionSO god = Container.Project.Databases.GetDatabaseElement<GodDefinitionSO>(godID[i]);

                // An entry whose ritual or god cannot be found is skipped with an error; the rest
                // still load.
                if (ritual == null)
                {
                    Debug.LogError($"Failed to get ritual with ID {activeRituals[i].ToHex()}");
                    continue;
                }

                if (god == null)
                {
                    Debug.LogError($"Failed to get ritual with ID {godID[i].ToHex()}");
                    continue;
                }

                foreach (IRitualEffect ritualEffect in ritual.RitualsEffects)
                {
                    ritualEffect.Apply(Container, god);
                }
                // The saved end minute is reused as it is, so the timer fires at the original game
                // time rather than restarting the duration.
                _activeRitualsEffects[ritual] = new RitualData(endMinutes[i], durations[i], god);
                _dateTimeSceneManager.CreateTimer(endMinutes[i], ritual, () => OnEndRitualEffectHandler(god, ritual));
            }
        }
    }
}
