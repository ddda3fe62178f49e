/*
 * Fills the text fields of the interaction prompt for altar objects. Initialize must run first: it
 * resolves the interaction definition and the scene's interaction manager from the container, and
 * it looks up three text fields by name on the UI element. Setup then writes the object name, the
 * input binding text and the action text each time an altar is targeted.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Gods.Presentation
{
    /// <summary>
    /// Fills the interaction prompt shown when the player looks at an altar.
    /// </summary>
    public class AltarUiSubcontroller : IInteractionSubcontroller
    {
        private IInteractionSceneManager _interactionSceneManager;

        private InteractionDefinitionSO _interactionDefinition;

        private TextMeshProUGUI _objName;

        private TextMeshProUGUI _inputText;

        private TextMeshProUGUI _interactionText;

        public uint InteractionUIPanelIndex => 0;

        /// <summary>
        /// Fixed identifier used in Initialize to look up the interaction definition in the
        /// interactions database.
        /// </summary>
        public uint InteractionDefinitionID => 458777;

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            var interactionsDatabase = p_container.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            _interactionDefinition = interactionsDatabase.GetElementByID(InteractionDefinitionID, true);
            _interactionSceneManager = p_container.GetElement<IInteractionSceneManager>(true);

            _objName = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _inputText = p_uiElement.GetReference<TextMeshProUGUI>("Input Text");
            _interactionText = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }

        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            // Any interactable that is not an AltarObjectManager leaves the fields unchanged.
            if (!(p_interactable is AltarObjectManager altarManager))
            {
                return;
            }

            _objName.text = p_interactable.InteractableName;
            _inputText.text = _interactionSceneManager.GetInputBindingString(_interactionDefinition.Input);
            _interactionText.text = altarManager.InteractionText;
        }

        /// <summary>
        /// Nothing is reset here; the text stays until the next Setup overwrites it.
        /// </summary>
        public void Disable()
        {
        }
    }
}
