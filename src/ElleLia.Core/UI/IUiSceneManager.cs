namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// Gives the scene's UI panels by their type and name.
    /// </summary>
    public interface IUiSceneManager
    {
        /// <summary>The panel of type T with the given name; an empty name takes the first panel of that type.</summary>
        T GetPanel<T>(string p_name) where T : PanelController;
    }
}
