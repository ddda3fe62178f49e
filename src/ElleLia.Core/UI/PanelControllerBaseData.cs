/*
 * Bundles what a panel controller is given: its scene container, panel references, named
 * sub-panels, named tooltips and its parent panel.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer;
        public PanelReferences PanelReferences;
        public IReadOnlyDictionary<string, PanelController> SubPanels;
        public IReadOnlyDictionary<string, Tooltip> Tooltips;
        public PanelController ParentPanel;
    }
}
