/*
 * Keeps each god's favor points, from 0 to 100, together with when that god last received a ritual
 * or a sacrifice. Points rise through AddPoints, scaled by a modifier gathered from subscribers.
 * They decay by a set percentage every cycle of game hours once the god's outcome cooldown has
 * passed, driven by the day's minutes-added event. Every change raises OnChangedFavorPoints, and
 * the table is saved as one runtime register per god. InitializeElement must run before any query,
 * because it fills the table every lookup indexes.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    public class GodsSceneManager : LogicManager<ISceneContainer>, IGodsSceneManager
    {
        public event Action<GodDefinitionSO> OnChangedFavorPoints;
        public event FloatDelegate OnGetFavorPointsModifier;
        public event FloatDelegate OnGetEffectTimeModifier;

        private const string POINTS_SAVE_REGISTER_ID = "89654de4-f6ee-4645-900d-c93c63ab8b8f";
        
        internal const int MAX_FAVOR_POINTS = 100;

        private readonly GodsDatabaseSO _godsDatabase;

        private readonly float _percentageReducedPerCycle;
        private readonly ulong _cycleTimeInHours;
        private readonly SaveContainerElementRef _saveRef;

        private ISaveSceneManager _saveSceneManager;
        private IDateTimeSceneManager _dateTimeSceneManager;

        /// <summary>
        /// One record per database god. Records are replaced with new instances on every change,
        /// never edited in place.
        /// </summary>
        private readonly Dictionary<GodDefinitionSO, FavorPointsData> _favorGodsPoints;

        public GodsDatabaseSO GodsDatabase => _godsDatabase;
        
        public GodsSceneManager(ISceneContainer p_container, float p_percentageReducedPerCycle, ulong p_cycleTimeInHours, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            // Only the first GodsDatabaseSO is used, and its element list defines which gods are
            // tracked.
            _godsDatabase = Container.Project.Databases.GetDatabasesOfType<GodsDatabaseSO>()[0];

            _percentageReducedPerCycle = p_percentageReducedPerCycle;
            _cycleTimeInHours = p_cycleTimeInHours;
            _saveRef = p_saveRef;
            
            _favorGodsPoints = new Dictionary<GodDefinitionSO, FavorPointsData>(_godsDatabase.Elements.Length);
        }

        public void InitializeElement()
        {
            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            _dateTimeSceneManager = Container.GetElement<IDateTimeSceneManager>();
            
            // Every god starts at zero points with no ritual or sacrifice, and its decay cycle
            // begins at the current game minute. Entries read by LoadPoints replace these.
            foreach (GodDefinitionSO godDefinition in _godsDatabase.Elements)
            {
                _favorGodsPoints[godDefinition] = new FavorPointsData
                {
                    RefreshMinute = _dateTimeSceneManager.Day.TotalGameMinutes,
                    Points = 0,
                    LastRitualTime = 0,
                    WasRitualPerformed = false,
                    LastSacrificeTime = 0,
                    WasSacrificePerformed = false
                };
            }
            
            _saveSceneManager.SubscribeRegister(_saveRef, Save, Load);
            // Removing before adding keeps a single CalculatePoints handler if initialization runs
            // twice.
            _dateTimeSceneManager.Day.OnMinutesAdded -= CalculatePoints;
            _dateTimeSceneManager.Day.OnMinutesAdded += CalculatePoints;
        }
        public void DisposeElement()
        {
            // Drops every subscriber to the modifier events, so later modifier queries return the
            // base value of 1.
            OnGetFavorPointsModifier = null;
            OnGetEffectTimeModifier = null;

            _saveSceneManager.UnsubscribeRegister(_saveRef, Save, Load);
            _dateTimeSceneManager.Day.OnMinutesAdded -= CalculatePoints;
        }

        /// <summary>
        /// Sum over all database gods; e.g. 30, 50 and 0 give 80.
        /// </summary>
        public int GetFavorPoints()
        {
            int total = 0;
            
            foreach (GodDefinitionSO godDefinition in _godsDatabase.Elements)
            {
                total += GetFavorPoints(godDefinition);
            }
            
            return total;
        }
        
        /// <summary>
        /// A null god yields 0. Any other god must be a key in the table, or the dictionary indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public int GetFavorPoints(GodDefinitionSO p_godDefinition)
        {
            if (p_godDefinition == null)
            {
                return 0;
            }
            
            return _favorGodsPoints[p_godDefinition].Points;
        }
        
        /// <summary>
        /// Values are in database element order, so index i matches Elements[i].
        /// </summary>
        public int[] GetFavorsPoints()
        {
            int[] favorPoints = new int[_godsDatabase.Elements.Length];

            for (int i = 0; i < favorPoints.Length; i++)
            {
                favorPoints[i] = GetFavorPoints(_godsDatabase.Elements[i]);
            }
            return favorPoints;
        }

        /// <summary>
        /// A base of 1 plus whatever InvokeAllMembers returns for the subscribers, or plus 0 when
        /// there are none. E.g. 0.2 gives 1.2.
        /// </summary>
        public float GetFavorPointsModifier()
        {
            float godsModifier = OnGetFavorPointsModifier?.InvokeAllMembers() ?? 0;
            
            return 1 + godsModifier;
        }
        
        public float GetEffectTimeModifier()
        {
            float godsModifier = OnGetEffectTimeModifier?.InvokeAllMembers() ?? 0;
            
            return 1 + godsModifier;
        }

        /// <summary>
        /// Scales the change by the modifier, rounds it to an int, adds it and clamps the result to
        /// the 0 to MAX_FAVOR_POINTS range. E.g. 95 points plus 10 at modifier 1.2 gives 95 + 12 =
        /// 107, stored as 100. It also restarts the decay cycle and stamps LastSacrificeTime with
        /// the current minute, which delays the next decay by the god's outcome cooldown.
        /// </summary>
        public void AddPoints(GodDefinitionSO p_god, int p_points)
        {
            if (p_god == null)
            {
                return;
            }

            float godsModifier = GetFavorPointsModifier();
            
            int points = GetFavorPoints(p_god) + Mathf.RoundToInt(p_points * godsModifier);

            _favorGodsPoints[p_god] = new FavorPointsData
            {
                RefreshMinute = _dateTimeSceneManager.Day.TotalGameMinutes,
                Points = Mathf.Clamp(points, 0, MAX_FAVOR_POINTS),
                LastRitualTime = _favorGodsPoints[p_god].LastRitualTime,
                WasRitualPerformed = _favorGodsPoints[p_god].WasRitualPerformed,
                LastSacrificeTime = _dateTimeSceneManager.Day.TotalGameMinutes,
                WasSacrificePerformed = _favorGodsPoints[p_god].WasSacrificePerformed
            };
            
            OnChangedFavorPoints?.Invoke(p_god);
        }

        /// <summary>
        /// An offering that was never performed is always allowed. Otherwise elapsed minutes are
        /// divided by 60 with integer division, so only whole hours count: 119 minutes counts as 1
        /// hour and fails a 2-hour cooldown. Rituals and sacrifices keep separate timers.
        /// </summary>
        public bool CanPerform(GodDefinitionSO p_god, SelectedOfferingType p_offeringType)
        {
            if (p_offeringType == SelectedOfferingType.Sacrifice)
            {
                if (!_favorGodsPoints[p_god].WasSacrificePerformed)
                {
                    return true;
                }
                
                return (_dateTimeSceneManager.Day.TotalGameMinutes - _favorGodsPoints[p_god].LastSacrificeTime) / 60 >= p_god.SacrificeCooldownInHours;
            }
            
            if (!_favorGodsPoints[p_god].WasRitualPerformed)
            {
                return true;
            }

            return (_dateTimeSceneManager.Day.TotalGameMinutes - _favorGodsPoints[p_god].LastRitualTime) / 60 >= p_god.RitualCooldownInHours;
        }

        /// <summary>
        /// Stamps only the chosen offering's time and flag with the current minute. Points, the
        /// other offering's record and the decay start are kept.
        /// </summary>
        public void SetAsPerformed(GodDefinitionSO p_god, SelectedOfferingType p_offeringType)
        {
            FavorPointsData favorPointsData = _favorGodsPoints[p_god];
            
            bool wasRitualPerformed = p_offeringType == SelectedOfferingType.Ritual || favorPointsData.WasRitualPerformed;
            bool wasSacrificePerformed = p_offeringType == SelectedOfferingType.Sacrifice || favorPointsData.WasSacrificePerformed;
            ulong ritualTimeMinutes = p_offeringType == SelectedOfferingType.Ritual ? _dateTimeSceneManager.Day.TotalGameMinutes : favorPointsData.LastRitualTime;
            ulong sacrificeTimeMinutes = p_offeringType == SelectedOfferingType.Sacrifice ? _dateTimeSceneManager.Day.TotalGameMinutes : favorPointsData.LastSacrificeTime;
            
            _favorGodsPoints[p_god] = new FavorPointsData
            {
                RefreshMinute = favorPointsData.RefreshMinute,
                Points = favorPointsData.Points,
                LastRitualTime = ritualTimeMinutes,
                WasRitualPerformed = wasRitualPerformed,
                LastSacrificeTime = sacrificeTimeMinutes,
                WasSacrificePerformed = wasSacrificePerformed
            };
        }

        /// <summary>
        /// For each god, decay is skipped while the current minute is not past the later of the
        /// last ritual and the last sacrifice plus the god's outcome cooldown. It is also skipped
        /// while fewer than _cycleTimeInHours whole hours have passed since RefreshMinute.
        /// Otherwise one reduction is applied and the cycle restarts now, however many cycles have
        /// passed.
        /// </summary>
        private void CalculatePoints(byte p_minutes)
        {
            for (int i = 0; i < _godsDatabase.Elements.Length; i++)
            {
                FavorPointsData favorPointsData = _favorGodsPoints[_godsDatabase.Elements[i]];
                ulong deltaTimeMinutes = _dateTimeSceneManager.Day.TotalGameMinutes - favorPointsData.RefreshMinute;
                ulong hoursPassed = deltaTimeMinutes / 60;
                ulong lastTimeMinutes = favorPointsData.LastRitualTime > favorPointsData.LastSacrificeTime ? favorPointsData.LastRitualTime : favorPointsData.LastSacrificeTime;
                

                if (_dateTimeSceneManager.Day.TotalGameMinutes <= lastTimeMinutes + _godsDatabase.Elements[i].OutcomeCooldownTimeInMinutes || hoursPassed / _cycleTimeInHours < 1)
                {
                    continue;
                }
                
                // Rounding up shrinks 45 points at 10% to ceil(40.5) = 41. With a percentage under
                // 100, positive favor never decays to 0.
                float points = Mathf.Clamp(Mathf.Ceil(favorPointsData.Points * (1 - _percentageReducedPerCycle / 100)), 0, MAX_FAVOR_POINTS);
                
                _favorGodsPoints[_godsDatabase.Elements[i]] = new FavorPointsData
                {
                    RefreshMinute = _dateTimeSceneManager.Day.TotalGameMinutes,
                    Points = (int)points,
                    LastRitualTime = favorPointsData.LastRitualTime,
                    WasRitualPerformed = favorPointsData.WasRitualPerformed,
                    LastSacrificeTime = favorPointsData.LastSacrificeTime,
                    WasSacrificePerformed = favorPointsData.WasSacrificePerformed
                };
                
                OnChangedFavorPoints?.Invoke(_godsDatabase.Elements[i]);
            }
        }
        
        /// <summary>
        /// Earlier runtime entries are removed first, then one runtime register per god is created
        /// under the same ID. God and data are copied into locals, so each callback writes its own
        /// pair. Because records are replaced rather than mutated, each callback writes the values
        /// held when Save ran.
        /// </summary>
        private void Save(ISaveRegisterController p_register)
        {
            p_register.RemoveAllRuntimeElements();

            foreach (KeyValuePair<GodDefinitionSO, FavorPointsData> keyValue in _favorGodsPoints)
            {
                Guid treeGuid = p_register.CreateRuntimeRegister(POINTS_SAVE_REGISTER_ID);
                
                GodDefinitionSO god = keyValue.Key;
                FavorPointsData data = keyValue.Value;
                
                p_register.SubscribeRuntimeRegisterSaveCallback(treeGuid, register => SavePoints(register, god, data));
            }
        }

        private void Load(ILoadRegisterController p_register)
        {
            p_register.SubscribeRuntimeRegisterLoadCallback(LoadPoints);
        }
        
        /// <summary>
        /// Slot order must match LoadPoints: god ID, refresh minute, points, ritual time, ritual
        /// flag, sacrifice time, sacrifice flag.
        /// </summary>
        private void SavePoints(ISaveRegisterController p_register, GodDefinitionSO p_god, FavorPointsData p_data)
        {
            p_register.SetValue(0, p_god.ElementID);
            p_register.SetValue(1, p_data.RefreshMinute);
            p_register.SetValue(2, p_data.Points);
            p_register.SetValue(3, p_data.LastRitualTime);
            p_register.SetValue(4, p_data.WasRitualPerformed);
            p_register.SetValue(5, p_data.LastSacrificeTime);
            p_register.SetValue(6, p_data.WasSacrificePerformed);
        }
        
        /// <summary>
        /// Looks up the god in the project databases by its saved ID and replaces its whole table
        /// entry. The stored points are used as saved, with no clamp or modifier applied.
        /// </summary>
        private void LoadPoints(ILoadRegisterController p_register)
        {
            UintID godId = p_register.GetValue<UintID>(0);
            
            GodDefinitionSO god = Container.Project.Databases.GetDatabaseElement<GodDefinitionSO>(godId);
            
            FavorPointsData data = new FavorPointsData
            {
                RefreshMinute = p_register.GetValue<ulong>(1),
                Points = p_register.GetValue<int>(2),
                LastRitualTime = p_register.GetValue<ulong>(3),
                WasRitualPerformed = p_register.GetValue<bool>(4),
                LastSacrificeTime = p_register.GetValue<ulong>(5),
                WasSacrificePerformed = p_register.GetValue<bool>(6)
            };

            _favorGodsPoints[god] = data;
        }
        
        /// <summary>
        /// All times are total game minutes from the day clock. RefreshMinute marks the start of
        /// the current decay cycle.
        /// </summary>
        private class FavorPointsData
        {
            public ulong RefreshMinute;
            public int Points;
            public ulong LastRitualTime;
            public bool WasRitualPerformed;
            public ulong LastSacrificeTime;
            public bool WasSacrificePerformed;
        }
    }
}
