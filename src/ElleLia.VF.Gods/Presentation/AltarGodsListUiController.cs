/*
 * Shows the gods that can be addressed at an altar as a list of buttons. The list is rebuilt
 * whenever the altar manager is set or the panel is about to activate. Old rows under panel
 * element 1 are destroyed, then one row is created for each distinct non-null god found in the
 * manager's ritual data, showing its name, icon and favor fill. Clicking a row raises OnChosenGod
 * and plays the select sound. A separate warriors button is wired in OnStart and cleared in
 * OnDispose, and it raises OnChosenWarriors.
 */
using System;
using System.Collections.Generic;
using AK.Wwise;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Presentation
{
    internal class AltarGodsListUiController : PanelController
    {
        internal event Action<GodDefinitionSO> OnChosenGod;
        internal event Action OnChosenWarriors;
        private IGodsSceneManager _godsManager;
        private ISceneAudioManager _audioManager;
        private readonly AK.Wwise.Event _selectButtonSFX;
        private AltarObjectManager _manager;
        private Camera _currentCamera;


        internal AltarGodsListUiController(ref PanelControllerBaseData p_baseData, AK.Wwise.Event p_selectButtonSFX) : base(ref p_baseData)
        {
            _godsManager = SceneContainer.GetElement<IGodsSceneManager>(true);
            _audioManager = SceneContainer.GetElement<ISceneAudioManager>(true);
            _selectButtonSFX = p_selectButtonSFX;
            _currentCamera = Camera.main;
        }

        public override void OnStart()
        {
            InitializeWarriorsButton();
        }

        public override void OnDispose()
        {
            // Dropping all subscribers means nothing outside is called back after disposal, even
            // if a button still fires.
            OnChosenGod = null;
            OnChosenWarriors = null;
            DisposeWarriorsButton();
        }

        public void SetAltarManager(AltarObjectManager p_manager)
        {
            _manager = p_manager;
            RefreshList();
        }

        public override void PreActivationLogic()
        {
            base.PreActivationLogic();
            RefreshList();
        }

        private void RefreshList()
        {
            // Old rows are destroyed before the null check, so with no manager the panel shows an
            // empty list rather than stale gods.
            PanelReferences.PanelElements[1].DestroyAllRuntimeElements();

            if (_manager == null)
            {
                return;
            }

            // Remembers gods already shown, so a god shared by several rituals gets only one row;
            // rituals without a god get none.
            List<GodDefinitionSO> gods = new List<GodDefinitionSO>();

            foreach (AltarRitualData ritualData in _manager.RitualsData)
            {
                GodDefinitionSO god = ritualData.Config.God;
                
                if (god == null || gods.Contains(god))
                {
                    continue;
                }

                gods.Add(god);
                AltarGodListElementRef godRef = PanelReferences.PanelElements[1].AddRuntimeElement().GetComponent<AltarGodListElementRef>();
                godRef.Text.SetText(god.Name);
                godRef.Image.sprite = god.Icon;
                // The cast to float keeps the fraction; integer division would give 0 for any
                // value below the maximum.
                godRef.PointsFill.fillAmount = _godsManager.GetFavorPoints(god) / (float)GodsSceneManager.MAX_FAVOR_POINTS;
                // The lambda captures this iteration's god, so each row reports its own god.
                godRef.Button.onClick.AddListener(() =>
                {
                    OnChosenGod?.Invoke(god);
                    _audioManager.Post(_selectButtonSFX, _currentCamera.gameObject);
                });
            }
        }

        private void InitializeWarriorsButton()
        {
            Button warriorsButton = PanelReferences.PanelElements[2].GetReference<Button>("Warriors_Btn");
            warriorsButton.onClick.AddListener(() => OnChosenWarriors?.Invoke());
        }

        private void DisposeWarriorsButton()
        {
            Button warriorsButton = PanelReferences.PanelElements[2].GetReference<Button>("Warriors_Btn");
            // RemoveAllListeners clears every runtime listener on the button, not only the one
            // added in InitializeWarriorsButton.
            warriorsButton.onClick.RemoveAllListeners();
        }
    }
}
