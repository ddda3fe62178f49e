/*
 * Connects one altar in the scene to the player and to the ritual and gods systems. The
 * constructor looks up the date-time, rituals and gods scene managers. InitializeElement then
 * finds the player's inventory and hands animator, registers the altar with the rituals manager
 * and grants the altar's god its starting favor. Each player interaction creates a fresh
 * AltarInteraction whose start and finish hide and restore the player's hands. Ritual timelines
 * play through a PlayableDirector supplied by BindPlayableDirector, and ritual effects go to the
 * rituals manager with a duration scaled by the god's favor.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using UnityEngine;
using UnityEngine.Playables;

namespace ElleLia.VF.Gods.Logic
{
    public class AltarObjectManager : LogicManager<IObjectContainer>, IAltarObjectManager
    {
        public event Action OnInteractableUpdate;
        public event Action OnRitualAnimationEnd;
        public event Action OnRitualAnimationStart;
        
        private readonly AltarData _data;
        
        private readonly IDateTimeSceneManager _dateTimeManager;
        private readonly RitualsSceneManager _ritualsSceneManager;
        private readonly IGodsSceneManager _godsSceneManager;
       
        
        private IInventoryObjectManager _playerInventory;
        private GameObject _playerHandsGO;
        private AltarInteraction _interaction;
        /// <summary>
        /// Set true when a ritual timeline starts and false only when the director reports it
        /// stopped, so it covers the whole playback.
        /// </summary>
        private bool _isPlayingAnimation;
        private PlayableDirector _playableDirector;
        
        public IInventoryObjectManager PlayerInventory => _playerInventory;
        public List<AltarRitualData> SacrificesData => _data.SacrificesData;
        public List<AltarRitualData> RitualsData => _data.RitualsData;
        public bool IsPlayingAnimation => _isPlayingAnimation;
        public Transform DetectableTransform => Container.GameObject.transform;
        public string InteractableName => _data.AltarName.GetLocalizedString();
        public string InteractionText => _data.InteractionText.GetLocalizedString();
        public InteractionDefinitionSO InteractionDefinition => _data.InteractionDefinition;
        /// <summary>
        /// Always true, so the altar can be targeted whenever it is detected.
        /// </summary>
        public bool CanBeSelected => true;

        public AltarObjectManager(IObjectContainer p_container, AltarData p_data) : base(p_container)
        {
            _data = p_data;
            
            _dateTimeManager = Container.Scene.GetElement<IDateTimeSceneManager>();
            _ritualsSceneManager = Container.Scene.GetElement<RitualsSceneManager>();
            _godsSceneManager = Container.Scene.GetElement<IGodsSceneManager>();
        }

        public void InitializeElement()
        {
            _playerInventory = Container.Scene.Project.Player.GetElement<IInventoryObjectManager>();
            _playerHandsGO = Container.Scene.Project.Player.GetElement<IAnimatorObjectManager>().Animator.gameObject;
            _ritualsSceneManager.AddAltarObject(this);

            // Only the first GodsDatabaseSO is searched. StartFavorPoints is granted once, to the
            // first entry equal to the altar's god, and nothing is granted when the god is absent.
            // The grant goes through AddPoints, so the favor modifier and the 0 to 100 clamp
            // apply.
            GodsDatabaseSO godsDatabase = Container.Scene.Project.Databases.GetDatabasesOfType<GodsDatabaseSO>()[0];
            
            foreach (GodDefinitionSO godDefinitionSo in godsDatabase.Elements)
            {
                if (godDefinitionSo == _data.GodDefinition)
                {
                    _godsSceneManager.AddPoints(godDefinitionSo, godDefinitionSo.StartFavorPoints);
                    break;
                }
            }
        }

        public void DisposeElement()
        {
            _ritualsSceneManager.RemoveAltarObject(this);
        }

        /// <summary>
        /// Always succeeds and replaces any earlier interaction with a new one. AssignToInteraction
        /// must follow this call, because it subscribes to the instance stored here.
        /// </summary>
        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            _interaction = new AltarInteraction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += InteractionStartedHandler;
            _interaction.OnFinishInteraction += InteractionEndedHandler;
        }

        private void InteractionStartedHandler()
        {
            _ritualsSceneManager.SetUserInAltar(this);
            _playerHandsGO.SetActive(false);
        }
        
        /// <summary>
        /// Clearing the reference means a later AssignToInteraction or ExitInteraction needs a
        /// newly created interaction first.
        /// </summary>
        private void InteractionEndedHandler()
        {
            _playerHandsGO.SetActive(true);
            _interaction = null;
        }

        internal void BindPlayableDirector(PlayableDirector p_playableDirector)
        {
            _playableDirector = p_playableDirector;
        }
        
        internal void ExitInteraction()
        {
            _interaction.FinishInteraction();
            _ritualsSceneManager.SetUserInAltar(null);
        }
        
        /// <summary>
        /// Converts the base duration to hours as months × weeks per month × number of WeekDay
        /// names × 24, plus base hours. It then scales by ConstMultiplier, by favor as a fraction
        /// of MAX_FAVOR_POINTS and by the effect-time modifier, and rounds up. E.g. 1 month, 4
        /// weeks, 7 day names, 24 base hours, multiplier 1, favor 50 and modifier 1 give (672 + 24)
        /// × 0.5 = 348. Zero favor gives 0.
        /// </summary>
        internal int GetTotalHours(RituralConfigSO p_config,GodDefinitionSO p_godDefinition)
        {
            return Mathf.CeilToInt(((p_config.BaseMonthsDuration * _dateTimeManager.Config.CalendarConfig.MonthWeeks * System.Enum.GetNames(typeof(WeekDay)).Length * 24) + p_config.BaseHoursDuration) * p_config.ConstMultiplier * (_godsSceneManager.GetFavorPoints(p_godDefinition) / (float)GodsSceneManager.MAX_FAVOR_POINTS) * _godsSceneManager.GetEffectTimeModifier());
        }

        /// <summary>
        /// Requires BindPlayableDirector to have run first. Removing the handler before adding it
        /// keeps a single subscription however often rituals are replayed.
        /// </summary>
        internal void PlayRitualAnimation(AltarRitualData p_ritualData)
        {
            _playableDirector.stopped -= OnStoppedHandler;
            _playableDirector.stopped += OnStoppedHandler;
            
            _isPlayingAnimation = true;
            
            _playableDirector.Play(p_ritualData.TimelineAsset);
            OnRitualAnimationStart?.Invoke();
        }
        
        internal void ApplyRitualEffect(GodDefinitionSO p_godDefinition, RituralConfigSO p_config)
        {
            _ritualsSceneManager.ProcessRitual(p_godDefinition,p_config, GetTotalHours(p_config, p_godDefinition));
        }
        
        /// <summary>
        /// The handler unsubscribes itself, so later stops of the same director raise no
        /// OnRitualAnimationEnd until PlayRitualAnimation subscribes again.
        /// </summary>
        private void OnStoppedHandler(PlayableDirector p_playableDirector)
        {
            _playableDirector.stopped -= OnStoppedHandler;
            _isPlayingAnimation = false;
            OnRitualAnimationEnd?.Invoke();
        }
    }
}
