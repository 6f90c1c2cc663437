// Replaces Zenject's SceneContext: runs first in its scene, installs its installers' bindings into
// a new DiContainer and injects every MonoBehaviour of the scene, active or not, before their Awake.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        private void Awake()
        {
            DiContainer container = new DiContainer();

            foreach (MonoInstaller installer in _monoInstallers)
            {
                installer.Container = container;
                installer.InstallBindings();
            }

            foreach (GameObject root in gameObject.scene.GetRootGameObjects())
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    container.Inject(behaviour);
                }
            }
        }
    }
}
