/*
 * Contract for fetching, per type, the reflected fields, properties and methods used for injection
 * and the methods used for providing dependencies.
 */
using System;
using System.Reflection;

namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling
{
    public interface IDependencyCache
    {
        FieldInfo[] GetInjectableFields(Type targetType);
        PropertyInfo[] GetInjectableProperties(Type targetType);
        MethodInfo[] GetInjectableMethods(Type targetType);
        MethodInfo[] GetProvidableMethods(Type targetType);
    }
}
