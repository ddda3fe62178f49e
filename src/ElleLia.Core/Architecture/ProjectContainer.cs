/*
 * Builds the player's object container with no scene. It exposes the container typed as
 * ObjectContainer, so project code can set its Scene, while the interface gives IObjectContainer.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public class ProjectContainer : IProjectContainer
    {
        public ProjectContainer(DatabasesContainer p_databases, UnityEngine.GameObject p_playerObject)
        {
            Databases = p_databases;
            Player = new ObjectContainer(null, p_playerObject);
        }

        public ObjectContainer Player { get; }

        IObjectContainer IProjectContainer.Player => Player;

        public DatabasesContainer Databases { get; }
    }
}
