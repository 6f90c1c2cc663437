// Replaces Zenject's fluent binder types: Bind<T>()[.WithId(id)].FromInstance(x)/.FromComponentOn(go)
// [.AsCached()].NonLazy() registers one binding in the DiContainer.
using System;
using UnityEngine;

namespace Zenject
{
    public class ConcreteBinderGeneric<TContract>
    {
        private readonly DiContainer _container;

        internal ConcreteBinderGeneric(DiContainer container)
        {
            _container = container;
        }

        internal object Id { get; set; }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            return new ScopeConcreteIdArgConditionCopyNonLazyBinder(
                _container.AddBinding(typeof(TContract), Id, () => instance));
        }

        /// <summary>
        /// Resolves to the TContract component on the given GameObject; throws if it has none.
        /// </summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentOn(GameObject gameObject)
        {
            return new ScopeConcreteIdArgConditionCopyNonLazyBinder(
                _container.AddBinding(typeof(TContract), Id, () =>
                {
                    TContract component = gameObject.GetComponent<TContract>();
                    if (component == null)
                    {
                        throw new InvalidOperationException(
                            $"Unable to find component '{typeof(TContract).Name}' on GameObject '{gameObject.name}' for FromComponentOn");
                    }

                    return component;
                }));
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(DiContainer container)
            : base(container)
        {
        }

        public ConcreteBinderGeneric<TContract> WithId(object identifier)
        {
            Id = identifier;
            return this;
        }
    }

    public class ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        private readonly DiContainer.Binding _binding;

        internal ScopeConcreteIdArgConditionCopyNonLazyBinder(DiContainer.Binding binding)
        {
            _binding = binding;
        }

        /// <summary>
        /// Keeps the first resolved instance for every later injection.
        /// </summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder AsCached()
        {
            _binding.IsCached = true;
            return this;
        }

        /// <summary>
        /// Resolves the binding now, while the bindings are installed, as Zenject does when the
        /// container starts.
        /// </summary>
        public void NonLazy()
        {
            _binding.GetInstance();
        }
    }
}
