using AK.Wwise;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Event = AK.Wwise.Event;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// A class that represents a Altar's gods list element
    /// </summary>
    internal class AltarGodListElementRef : MonoBehaviour
    {
        /// <summary>
        /// The text of the element.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI _text;
        
        /// <summary>
        /// The element's image.
        /// </summary>
        [SerializeField]
        private Image _image;
        
        /// <summary>
        /// The element's points preview image.
        /// </summary>
        [SerializeField]
        private Image _pointsFill;

        /// <summary>
        /// The list button.
        /// </summary>
        [SerializeField]
        private Button _button;

        /// <summary>
        /// The text of the element.
        /// </summary>
        public TextMeshProUGUI Text => _text;

        /// <summary>
        /// The element's image.
        /// </summary>
        public Image Image => _image;
        
        /// <summary>
        /// The element's fill image.
        /// </summary>
        public Image PointsFill => _pointsFill;

        /// <summary>
        /// The list element button
        /// </summary>
        public Button Button => _button;
    }
    
    /// <summary>
    /// A scheme object that stores the setup data for <see cref="AltarGodsListUiController"/> instances.
    /// </summary>
    [CreateAssetMenu(menuName = "UI/Gameplay/Production/Altar/Gods List Controller Scheme")]
    internal class AltarGodsListUiSchemeSO : PanelControllerSchemeSO
    {
        /// <summary>
        /// The sfx that is played when the button is selected
        /// </summary>
        [SerializeField]
        private Event _selectButtonSFX;
        
        /// <inheritdoc />
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            // Each call builds a new controller, and every controller made from this asset gets
            // the same select sound event. The base data is passed on by reference exactly as the
            // override receives it. Any other setup the controller needs has to come from
            // p_baseData, because the sound is the only extra value this asset supplies.
            return new AltarGodsListUiController(ref p_baseData, _selectButtonSFX);
        }
    }
}
