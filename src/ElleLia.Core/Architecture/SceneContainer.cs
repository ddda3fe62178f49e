/*
 * Element container for one scene; its elements reach the player and the databases through
 * Project.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public class SceneContainer : ElementsContainer, ISceneContainer
    {
        public SceneContainer(IProjectContainer p_project)
        {
            Project = p_project;
        }

        public IProjectContainer Project { get; }
    }
}
