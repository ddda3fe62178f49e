/*
 * Project-wide state shared by scenes: the player container and the databases.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface IProjectContainer
    {
        IObjectContainer Player { get; }
        DatabasesContainer Databases { get; }
    }
}
