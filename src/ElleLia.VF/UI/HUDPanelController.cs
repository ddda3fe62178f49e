using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.UI.Presentation
{
    /// <summary>The gameplay HUD, hidden while another panel takes the screen.</summary>
    public class HUDPanelController : PanelController
    {
        public HUDPanelController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }

        public override void OnStart()
        {
            ShowHidePanel(true, false);
        }
    }
}
