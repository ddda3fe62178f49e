using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.UI
{
    /// <summary>The setup data of a kind of panel, which makes the panel's controller.</summary>
    public abstract class PanelControllerSchemeSO : ScriptableObject
    {
        public abstract PanelController CreatePanelController(ref PanelControllerBaseData p_baseData);
    }
}
