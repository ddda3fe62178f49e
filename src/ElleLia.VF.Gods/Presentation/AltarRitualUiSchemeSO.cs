using AK.Wwise;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.UI;
using UnityEngine;
using Event = AK.Wwise.Event;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// A scheme object that stores the setup data for <see cref="AltarRitualUiController"/> instances.
    /// </summary>
    [CreateAssetMenu(menuName = "UI/Gameplay/Production/Altar/Ritual Controller Scheme")]
    public class AltarRitualUiSchemeSO : PanelControllerSchemeSO
    {
        /// <summary>
        /// The sound played after selecting a ritual element.
        /// </summary>
        [SerializeField]
        private Event _selectButtonSFX;
        
        /// <summary>
        /// The sound played after the perform button is pressed.
        /// </summary>
        [SerializeField]
        private Event _performButtonSfx;

        /// <inheritdoc />
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            // The sounds are bundled into one object for the controller. The constructor takes the
            // select sound first and the perform sound second.
            var sfxCollection = new AltarRitualUiPanelSFXCollection(_selectButtonSFX, _performButtonSfx);
            return new AltarRitualUiController(ref p_baseData, sfxCollection);
        }
    }

    /// <summary>
    /// A class that stores configuration data about the SFX played during the panel state transitions.
    /// </summary>
    public class AltarRitualUiPanelSFXCollection	
    {
        /// <summary>
        /// The sound played after the perform button is pressed..
        /// </summary>
        public Event PerformButtonSFX;
        
        /// <summary>
        /// The sfx that is played when the ritual element is selected.
        /// </summary>
        public Event SelectButtonSFX;

        /// <summary>
        /// Creates a new instance of class
        /// </summary>
        /// <param name="p_selectButtonSFX">The select button sound.</param>
        /// <param name="p_performButtonSFX">The perform button sound.</param>
        public AltarRitualUiPanelSFXCollection(Event p_selectButtonSFX, Event p_performButtonSFX)
        {
            // Events are stored as given, including unassigned ones. Both fields are public, so
            // callers can still replace them later.
            SelectButtonSFX = p_selectButtonSFX;
            PerformButtonSFX = p_performButtonSFX;
        }
    }
}
