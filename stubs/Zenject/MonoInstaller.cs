// Replaces Zenject's MonoInstaller: a component whose InstallBindings adds bindings to the
// Container that the scene's SceneContext hands it.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        protected internal DiContainer Container { get; internal set; }

        public virtual void InstallBindings()
        {
        }
    }
}
