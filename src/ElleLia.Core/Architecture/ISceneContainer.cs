/*
 * A scene's element container, linked to the project it belongs to.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface ISceneContainer : IElementsContainer
    {
        IProjectContainer Project { get; }
    }
}
