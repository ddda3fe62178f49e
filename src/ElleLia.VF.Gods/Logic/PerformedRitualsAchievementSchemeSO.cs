/*
 * Defines an achievement that unlocks once every configured god-and-ritual pair has been performed
 * within a single in-game day. The scheme asset holds the required pairs and passes them to the
 * controller it creates. The controller resolves the date-time and rituals managers in Initialize,
 * which must run before AttachEvents because the subscriptions use them. Each performed ritual is
 * appended to a per-day list that the next-day event clears. That list is saved and restored, so
 * progress made during the current day survives a reload.
 */
using System;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Data;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    [CreateAssetMenu(menuName = "Schemes/Gods/Performed Rituals Achievement", fileName = "Performed_Rituals_Achievement_Scheme")]
    public class PerformedRitualsAchievementSchemeSO : AchievementSchemeSO
    {
        /// <summary>
        /// Odin serialization is used because Unity's serializer cannot store tuple arrays. An
        /// empty array makes the check pass on the first ritual performed.
        /// </summary>
        [OdinSerialize]
        private (GodDefinitionSO God, RituralConfigSO Ritual)[] _ritualsToPerformed = Array.Empty<(GodDefinitionSO, RituralConfigSO)>();
        
        protected override AchievementController OnCreateController(AchievementControllerArgs p_args)
            => new PerformedRitualsAchievementsController(p_args, _ritualsToPerformed);
    }

    internal sealed class PerformedRitualsAchievementsController : AchievementController
    {
        private readonly (GodDefinitionSO God, RituralConfigSO Ritual)[] _ritualsToPerformed;
        
        /// <summary>
        /// Holds the pairs performed since the last day change. Duplicates are kept, since the
        /// check only asks whether each required pair appears at least once.
        /// </summary>
        private readonly System.Collections.Generic.List<(GodDefinitionSO God, RituralConfigSO Ritual)> _todayPerformedRituals = new();

        private IDateTimeSceneManager _dateTimeSceneManager;
        private IRitualsSceneManager _ritualsSceneManager;
        
        
        public PerformedRitualsAchievementsController(AchievementControllerArgs p_args, (GodDefinitionSO God, RituralConfigSO Ritual)[] p_ritualsToPerformed) : base(p_args)
        {
            _ritualsToPerformed = p_ritualsToPerformed;
        }
        
        public override void Initialize()
        {
            _dateTimeSceneManager = Container.GetElement<IDateTimeSceneManager>(true);
            _ritualsSceneManager  = Container.GetElement<IRitualsSceneManager>(true);
        }
        
        public override void Dispose()
        {
        }
        
        public override void AttachEvents()
        {
            _dateTimeSceneManager.Calendar.OnNextDay += NextDayHandler;
            _ritualsSceneManager.OnRitualPerformed += RitualPerformedHandler;
        }
        
        public override void DetachEvents()
        {
            _dateTimeSceneManager.Calendar.OnNextDay -= NextDayHandler;
            _ritualsSceneManager.OnRitualPerformed -= RitualPerformedHandler;
        }
        
        public override string GetSaveRegisterID()
            => "1091aace-11db-4d28-8870-700c80096697";

        public override void Save(ISaveRegisterController p_register)
        {
            // Each pair gets its own runtime register. Its IDs are written in the save callback,
            // slot 0 for the god and slot 1 for the ritual, and a null reference is stored as the
            // default ID.
            foreach ((GodDefinitionSO god, RituralConfigSO ritual) in _todayPerformedRituals)
            {
                Guid guid = p_register.CreateRuntimeRegister("3d5cd1d6-5538-4087-b536-517a2e9a433d");
                p_register.SubscribeRuntimeRegisterSaveCallback(guid, register =>
                    {
                        register.SetValue(0, god?.ElementID ?? default);
                        register.SetValue(1, ritual?.ElementID ?? default);
                    }
                );
            }
        }

        public override void Load(ILoadRegisterController p_register)
        {
            GodsDatabaseSO godsDatabase = Container.Project.Databases.GetElement<GodsDatabaseSO>(true);
            RitualsDatabaseSO ritualDatabase = Container.Project.Databases.GetElement<RitualsDatabaseSO>(true);
            
            _todayPerformedRituals.Clear();
            // Reads back the two slots written by Save and appends one pair per register handed to
            // the callback, after the list has been emptied.
            p_register.SubscribeRuntimeRegisterLoadCallback(
                register =>
                {
                    UintID godID = register.GetValue<UintID>(0);
                    UintID ritualID = register.GetValue<UintID>(1);

                    GodDefinitionSO god = null;
                    RituralConfigSO ritual = null;
                    
                    
                    // A default ID marks an entry that was null when saved, so no lookup is made.
                    // An ID the database cannot resolve is logged, and the pair is still added
                    // with a null member.
                    if (godID != default)
                    {
                        god = godsDatabase.GetElementByID(godID, false);

                        if (god == null)
                        {
                            Debug.LogError($"Failed to get God of ID {godID}");
                        }
                    }
                    
                    if (ritualID != default)
                    {
                        ritual = ritualDatabase.GetElementByID(ritualID, false);
                        
                        if (ritual == null)
                        {
                            Debug.LogError($"Failed to get Ritual of ID {ritualID}");
                        }
                    }

                    _todayPerformedRituals.Add((god , ritual));
                }
            );
        }

        private void NextDayHandler()
        {
            _todayPerformedRituals.Clear();
        }

        private void RitualPerformedHandler(GodDefinitionSO p_god, RituralConfigSO p_ritual)
        {
            _todayPerformedRituals.Add((p_god, p_ritual));

            // The check runs only when a ritual is performed, so pairs restored by Load count
            // toward the unlock only once another ritual arrives that day.
            if (CheckPerformedRituals())
                Unlock();
        }

        private bool CheckPerformedRituals()
        {
            // Returns false at the first required pair missing from today's list. For example,
            // with requirements (A, R1) and (B, R2) and only (A, R1) performed today, the lookup
            // for (B, R2) fails.
            foreach ((GodDefinitionSO god, RituralConfigSO ritual) in _ritualsToPerformed)
            {
                bool isRitualPerformed = _todayPerformedRituals.Any(performed => performed.God == god && performed.Ritual == ritual);

                if (!isRitualPerformed)
                    return false;
            }

            return true;
        }
    }
}
