/*
 * Looks up a display string for a named input, such as Interact.
 */
namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractionSceneManager
    {
        string GetInputBindingString(string p_input);
    }
}
