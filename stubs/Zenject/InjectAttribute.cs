// Replaces Zenject's InjectAttribute: marks a field, property or method that DiContainer.Inject
// fills; Id picks the binding made with the same WithId(id).
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }
}
