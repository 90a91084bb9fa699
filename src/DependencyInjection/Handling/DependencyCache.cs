/*
 * Memoizes reflection scans per type. Each getter first checks its dictionary. On a miss it scans
 * the type's public and non-public instance members and keeps those carrying an attribute derived
 * from BaseInjectAttribute or BaseProvideAttribute. It then stores that array and returns it.
 * Later calls for the same type return the same array instance without scanning again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling;

namespace Mosaic.Feather.Runtime.DependencyInjection.Handling
{
    public class DependencyCache : IDependencyCache
    {
        /// <summary>
        /// Static members are not scanned. With these flags, private members declared on base
        /// classes are not returned, so only inherited public, protected or internal members are
        /// seen.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic;

        public Dictionary<Type, FieldInfo[]> InjectableFields { get; } = new ();
        public Dictionary<Type, PropertyInfo[]> InjectableProperties { get; } = new ();
        public Dictionary<Type, MethodInfo[]> InjectableMethods { get; } = new ();
        public Dictionary<Type, MethodInfo[]> ProvidableMethods { get; } = new ();

        public FieldInfo[] GetInjectableFields(Type targetType)
        {
            if (InjectableFields.TryGetValue(targetType, out var fieldInfos))
            {
                return fieldInfos;
            }

            fieldInfos = targetType.GetFields(Flags).Where(IsInjectable).ToArray();
            InjectableFields[targetType] = fieldInfos;
            return fieldInfos;
        }

        public PropertyInfo[] GetInjectableProperties(Type targetType)
        {
            if (InjectableProperties.TryGetValue(targetType, out var propertyInfos))
            {
                return propertyInfos;
            }

            // Read-only properties are dropped here because the injector sets each returned
            // property.
            propertyInfos = targetType.GetProperties(Flags).Where(IsInjectable).Where(info => info.CanWrite).ToArray();
            InjectableProperties[targetType] = propertyInfos;
            return propertyInfos;
        }

        public MethodInfo[] GetInjectableMethods(Type targetType)
        {
            if (InjectableMethods.TryGetValue(targetType, out var methodInfos))
            {
                return methodInfos;
            }

            methodInfos = targetType.GetMethods(Flags).Where(IsInjectable).ToArray();
            InjectableMethods[targetType] = methodInfos;
            return methodInfos;
        }

        public MethodInfo[] GetProvidableMethods(Type targetType)
        {
            if (ProvidableMethods.TryGetValue(targetType, out var methodInfos))
            {
                return methodInfos;
            }

            methodInfos = targetType.GetMethods(Flags).Where(IsProvidable).ToArray();
            ProvidableMethods[targetType] = methodInfos;
            return methodInfos;
        }

        private bool IsInjectable(MemberInfo info)
        {
            // Checking the base attribute type with inherit set to true matches any attribute
            // deriving from it, so one filter serves every injection kind; the injector then
            // checks the concrete attribute types.
            return info.IsDefined(typeof(BaseInjectAttribute), true);
        }
        
        private bool IsProvidable(MethodInfo info)
        {
            return info.IsDefined(typeof(BaseProvideAttribute), true);
        }
    }
}
