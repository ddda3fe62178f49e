/*
 * Unlocks an achievement once every god in the gods database has reached a required amount of
 * favor. It listens to the gods scene manager's favor-change event and remembers each god whose
 * points reached the threshold. It saves that set as god element IDs. Initialize must run before
 * AttachEvents, because the scene manager is fetched there.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Gods.Data;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    public partial class GetFavorPointsAchievementController : AchievementController
    {
        /// <summary>
        /// Gods are only ever added here, or all cleared by OnReset. A god whose favor later drops
        /// below the threshold therefore still counts.
        /// </summary>
        private readonly HashSet<GodDefinitionSO> _unlockedGods = new HashSet<GodDefinitionSO>();
        
        private readonly GodsDatabaseSO _godsDatabase;
        private GodsSceneManager _godsSceneManager;
        private readonly int _requiredFavorPoints;
        
        public GetFavorPointsAchievementController(AchievementControllerArgs p_args, int p_requiredFavorPoints) : base(p_args)
        {
            _godsDatabase = Container.Project.Databases.GetElement<GodsDatabaseSO>();
            _requiredFavorPoints = p_requiredFavorPoints;
        }
        
        public override void Initialize()
        {
            _godsSceneManager = Container.GetElement<GodsSceneManager>();
        }

        public override void Dispose()
        {
            
        }

        public override void AttachEvents()
        {
            _godsSceneManager.OnChangedFavorPoints -= ChangeFavorPointsHandler;
            _godsSceneManager.OnChangedFavorPoints += ChangeFavorPointsHandler;
        }

        public override void DetachEvents()
        {
            _godsSceneManager.OnChangedFavorPoints -= ChangeFavorPointsHandler;
        }

        private void ChangeFavorPointsHandler(GodDefinitionSO p_god)
        {
            if (_godsSceneManager.GetFavorPoints(p_god) < _requiredFavorPoints)
            {
                return;
            }

            _unlockedGods.Add(p_god);

            // E.g. with 40 required, a god reaching exactly 40 is recorded, because the comparison
            // is not strict. The achievement still unlocks only when the last database god has
            // also been recorded.
            if (_godsDatabase.Elements.All(_unlockedGods.Contains))
            {
                Unlock();
            }
        }

        protected override void OnReset()
        {
            _unlockedGods.Clear();
        }
        
        public override string GetSaveRegisterID()
        {
            return "c80cc25d-ba73-4f4e-934f-b679a63b723a";
        }
        
        public override void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _unlockedGods.Select(god => god.ElementID).ToArray());
        }

        /// <summary>
        /// Adds the saved gods to the current set. IDs the database cannot resolve are logged and
        /// skipped.
        /// </summary>
        public override void Load(ILoadRegisterController p_register)
        {
            UintID[] godsIDs = p_register.GetValue<UintID[]>(0);

            foreach (UintID godID in godsIDs)
            {
                GodDefinitionSO god = _godsDatabase.GetElementByID(godID);
                if (god == null)
                {
                    Debug.LogError($"Failed to load god with ID {godID}");
                    continue;
                }
                _unlockedGods.Add(god);
            }
        }
    }
}
