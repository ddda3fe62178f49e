/*
 * Provides a Unity asset that builds the altar panel controller and hands it two localized strings
 * for day and hour labels, both assigned in the inspector.
 */
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.UI;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// A scheme object that stores the setup data for <see cref="AltarPanelUiController"/> instances.
    /// </summary>
    [CreateAssetMenu(menuName = "UI/Gameplay/Production/Altar/Panel Controller Scheme")]
    public class AltarPanelUiSchemeSO : PanelControllerSchemeSO
    {
        [SerializeField]
        private LocalizedString _daysLocalizedString;
        
        [SerializeField]
        private LocalizedString _hoursLocalizedString;
        
        /// <inheritdoc />
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            // Each call builds a new controller; the base data is passed by reference, as the
            // overridden method requires.
            return new AltarPanelUiController(ref p_baseData, _daysLocalizedString, _hoursLocalizedString);
        }
    }
}
