using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>The root of an object: it owns the object's container and runs the container installers below it.</summary>
    public class ObjectInstaller : MonoBehaviour
    {
        private ObjectContainer _container;

        public IObjectContainer ObjectContainer => _container;

        /// <summary>
        /// Installs every object below <paramref name="p_root"/>: first each object's container is made, then
        /// its installers run, then its elements are initialized.
        /// </summary>
        public static List<ObjectContainer> InstallObjects(GameObject p_root, ISceneContainer p_scene)
        {
            ObjectInstaller[] installers = p_root.GetComponentsInChildren<ObjectInstaller>();
            List<ObjectContainer> containers = new List<ObjectContainer>();

            foreach (ObjectInstaller installer in installers)
            {
                installer._container = new ObjectContainer(p_scene, installer.gameObject);
                containers.Add(installer._container);
            }

            foreach (ObjectInstaller installer in installers)
            {
                installer.RunInstallers(installer.gameObject);
            }

            foreach (ObjectContainer container in containers)
            {
                container.InitializeElements();
            }

            return containers;
        }

        private void RunInstallers(GameObject p_gameObject)
        {
            foreach (ObjectContainerInstaller installer in p_gameObject.GetComponents<ObjectContainerInstaller>())
            {
                installer.Container = _container;
                installer.Install();
            }

            for (int i = 0; i < p_gameObject.transform.childCount; i++)
            {
                GameObject child = p_gameObject.transform.GetChild(i).gameObject;
                if (child.GetComponent<ObjectInstaller>() == null)
                {
                    RunInstallers(child);
                }
            }
        }
    }
}
