/*
 * Scene component that holds, as set in the inspector, the scheme that builds a panel's
 * controller, the panel's references, its nested panel views and its tooltips. The scene's UI
 * manager reads these to build the panel tree.
 */
using System;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.UI
{
    /// <summary>A panel in the scene: its scheme, its references, its sub-panels and its tooltips.</summary>
    public class PanelView : MonoBehaviour
    {
        [SerializeField]
        private PanelControllerSchemeSO _scheme;

        [SerializeField]
        private PanelReferences _references = new PanelReferences();

        [SerializeField]
        private PanelView[] _subPanels = Array.Empty<PanelView>();

        [SerializeField]
        private Tooltip[] _tooltips = Array.Empty<Tooltip>();

        public PanelControllerSchemeSO Scheme => _scheme;

        public PanelReferences References => _references;

        public PanelView[] SubPanels => _subPanels;

        public Tooltip[] Tooltips => _tooltips;
    }
}
