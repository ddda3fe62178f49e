namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>An object that starts interactions with the interactables it looks at.</summary>
    public interface IInteractionObjectManager
    {
    }
}
