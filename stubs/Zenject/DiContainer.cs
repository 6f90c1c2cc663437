// Replaces Zenject's DiContainer: bindings keyed by (contract type, id), and injection of the
// [Inject] fields, properties and methods of an object (private ones and those of base types too).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    /// <summary>
    /// Bindings are stored by contract and id, and Inject fills members from them by reflection.
    /// Unlike Zenject, a missing binding throws even for members that Zenject treats as optional.
    /// </summary>
    public class DiContainer
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Dictionary<(Type, object), Binding> _bindings = new Dictionary<(Type, object), Binding>();

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(this);
        }

        /// <summary>
        /// Fills every [Inject] field and property, then calls every [Inject] method, base types
        /// first. A member with no matching binding throws.
        /// </summary>
        public void Inject(object target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            List<Type> types = new List<Type>();
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                types.Insert(0, type);
            }

            foreach (Type type in types)
            {
                foreach (FieldInfo field in type.GetFields(MemberFlags))
                {
                    InjectAttribute attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        field.SetValue(target, Resolve(field.FieldType, attribute.Id, target));
                    }
                }

                foreach (PropertyInfo property in type.GetProperties(MemberFlags))
                {
                    InjectAttribute attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        property.SetValue(target, Resolve(property.PropertyType, attribute.Id, target));
                    }
                }
            }

            foreach (Type type in types)
            {
                foreach (MethodInfo method in type.GetMethods(MemberFlags))
                {
                    InjectAttribute attribute = method.GetCustomAttribute<InjectAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }

                    ParameterInfo[] parameters = method.GetParameters();
                    object[] arguments = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // Parameters always resolve with a null id, where Zenject honours an id
                        // given on the parameter's own attribute.
                        arguments[i] = Resolve(parameters[i].ParameterType, null, target);
                    }

                    method.Invoke(target, arguments);
                }
            }
        }

        internal Binding AddBinding(Type contract, object id, Func<object> provider)
        {
            Binding binding = new Binding(provider);
            // A second binding for the same contract and id replaces the first, whereas Zenject
            // keeps both, and resolving a single instance then fails.
            _bindings[(contract, id)] = binding;
            return binding;
        }

        private object Resolve(Type contract, object id, object target)
        {
            if (!_bindings.TryGetValue((contract, id), out Binding binding))
            {
                throw new InvalidOperationException(
                    $"Unable to resolve '{contract.Name}'{(id == null ? string.Empty : $" with ID '{id}'")} while injecting into '{target.GetType().Name}'");
            }

            return binding.GetInstance();
        }

        /// <summary>
        /// One binding: its provider, and the first result kept once AsCached was called.
        /// </summary>
        internal sealed class Binding
        {
            private readonly Func<object> _provider;
            private object _instance;
            private bool _hasInstance;

            public Binding(Func<object> provider)
            {
                _provider = provider;
            }

            public bool IsCached { get; set; }

            public object GetInstance()
            {
                if (_hasInstance)
                {
                    return _instance;
                }

                object instance = _provider();
                if (IsCached)
                {
                    _instance = instance;
                    _hasInstance = true;
                }

                return instance;
            }
        }
    }
}
