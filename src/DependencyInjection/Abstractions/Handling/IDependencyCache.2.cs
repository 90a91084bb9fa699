using System;
using System.Reflection;

namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling
{
    /// <summary>
    /// Reflection lookups per target type, used by the provider to find marked methods.
    /// </summary>
    public interface IDependencyCache
    {
        public FieldInfo[] GetInjectableFields(Type targetType);
        public PropertyInfo[] GetInjectableProperties(Type targetType);

        public MethodInfo[] GetInjectableMethods(Type targetType);
        /// <summary>
        /// The provider expects these methods to carry ProvideAttribute or ProvideAllAttribute.
        /// </summary>
        public MethodInfo[] GetProvidableMethods(Type targetType);
    }
}
