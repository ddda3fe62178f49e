/*
 * Editor asset that makes the gameplay HUD's controller and passes the base data straight through.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.UI.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/HUD Panel Controller Scheme")]
    public class HUDPanelSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new HUDPanelController(ref p_baseData);
        }
    }
}
