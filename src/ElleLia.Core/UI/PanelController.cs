/*
 * Base for a UI panel built from shared base data. ShowHidePanel switches the canvas group and
 * then runs the activation or deactivation hook that subclasses override. The other virtual hooks
 * are empty here.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    public abstract class PanelController
    {
        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;
            SubPanels = p_baseData.SubPanels;
            Tooltips = p_baseData.Tooltips;
            ParentPanel = p_baseData.ParentPanel;
        }

        public ISceneContainer SceneContainer { get; }

        public PanelReferences PanelReferences { get; }

        public IReadOnlyDictionary<string, PanelController> SubPanels { get; }

        public IReadOnlyDictionary<string, Tooltip> Tooltips { get; }

        public PanelController ParentPanel { get; }

        public bool IsActive { get; private set; }

        public static void SetCursorAvailability(bool p_isAvailable)
        {
            // Shows and frees the cursor when available; otherwise hides it and locks it to the
            // screen center.
            Cursor.visible = p_isAvailable;
            Cursor.lockState = p_isAvailable ? CursorLockMode.None : CursorLockMode.Locked;
        }

        /// <summary>Shows or hides the panel through its canvas group; no fade is played here, so both ways switch at once.</summary>
        public void ShowHidePanel(bool p_show, bool p_instant)
        {
            // Calls that don't change the state return here, so each hook runs once per change.
            // IsActive starts false, so hiding a panel that was never shown does nothing and
            // leaves its canvas group as it was.
            if (IsActive == p_show)
            {
                return;
            }

            IsActive = p_show;
            PanelReferences.CanvasGroup.alpha = p_show ? 1f : 0f;
            // Hidden panels also stop blocking raycasts, so clicks pass through them.
            PanelReferences.CanvasGroup.blocksRaycasts = p_show;

            if (p_show)
            {
                PreActivationLogic();
            }
            else
            {
                DeactivationLogic();
            }
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnDispose()
        {
        }

        public virtual void PreActivationLogic()
        {
        }

        public virtual void DeactivationLogic()
        {
        }

        /// <summary>Runs every frame while the panel is active.</summary>
        public virtual void OnUpdate()
        {
        }
    }
}
