/*
 * Quest node that completes once the favor of all gods added together reaches a required amount.
 * While enabled, it recomputes that sum on every favor change. Each time it publishes an update,
 * and it publishes the process signal whenever the sum is at or above the requirement. The sum and
 * the requirement serve as the localized text arguments.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Gods.Data;
using UnityEngine;

namespace ElleLia.VF.Gods.Logic
{
    [NodeGroup("Rituals")]
    public class GodsFavorQuestNode : QuestNode
    {
        [SerializeField] 
        private int _requiredFavor = 100;
        
        private int _counter;
        private IGodsSceneManager _godsManager;
        
        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _godsManager = p_playerContainer.Scene.GetElement<IGodsSceneManager>();
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _godsManager.OnChangedFavorPoints += ChangedFavorPointsHandler;
            // Recomputes on enabling, so a requirement that is already met is reported without
            // waiting for a favor change.
            UpdateFavorPointsCounter();
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _godsManager.OnChangedFavorPoints -= ChangedFavorPointsHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void ChangedFavorPointsHandler(GodDefinitionSO p_godDefinition)
        {
            UpdateFavorPointsCounter();
        }

        /// <summary>
        /// The counter is rebuilt from scratch rather than adjusted, so favor decay lowers it too.
        /// E.g. gods at 40, 30 and 35 give 105, which meets a requirement of 100.
        /// </summary>
        private void UpdateFavorPointsCounter()
        {
            _counter = 0;
            
            int[] favorPoints = _godsManager.GetFavorsPoints();

            foreach (int favorPoint in favorPoints)
            {
                _counter += favorPoint;
            }
            
            PublishOnUpdate();

            if (_counter >= _requiredFavor)
            {
                PublishOnProcess();
            }
        }
        protected override object[] GetLocalizedArgs()
        {
            return new object[] { _counter, _requiredFavor };
        }

        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        /// <summary>
        /// Only the sum is saved. The requirement comes from the serialized field.
        /// </summary>
        protected override void OnSave(ISaveRegisterController p_register)
        {
            p_register.SetValue(0,_counter);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0);
        }
    }
}
