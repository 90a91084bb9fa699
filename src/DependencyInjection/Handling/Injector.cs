/*
 * Fills a target's marked fields, properties and methods with objects from the resolver. Inject
 * walks fields, then properties, then methods, taking the member lists from the shared cache. Each
 * member is checked for Inject, InjectAny and InjectAll in that order, and every attribute present
 * is applied. Inject resolves from one bucket chosen by GetBucketIdentifier or, when Smart, tries
 * the GameObject, active-scene and default buckets in turn. The resolver's generic Resolve,
 * ResolveAny and ResolveAll are called by reflection, and any failure is logged and becomes null.
 */
using System;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;
using Mosaic.Feather.Runtime.Logs;
using Mosaic.Feather.Runtime.Settings;
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyInjection.Handling
{
    public class Injector : IInjector
    {
        private readonly IResolver _resolver;
        private readonly IDependencyCache _dependencyCache;

        public Injector(IResolver resolver, IDependencyCache dependencyCache)
        {
            this._resolver = resolver;
            this._dependencyCache = dependencyCache;
        }

        /// <summary>
        /// bucketIdentifier is passed through unchanged as the single argument, so it can be a
        /// GameObject, a scene identifier or any custom object.
        /// </summary>
        private object Resolve(Type type, object bucketIdentifier)
        {
            try
            {
                // The resolver's runtime type is searched for a method named Resolve and closed
                // over the member type, so a field of type AudioService calls
                // Resolve<AudioService>(bucketIdentifier). Any exception from finding or calling
                // it is caught below.
                var method = _resolver.GetType().GetMethod("Resolve").MakeGenericMethod(type);
                return method.Invoke(_resolver, new object[] { bucketIdentifier });
            }
            catch
            {
                // A null result stands both for a failed lookup and for a resolver that returned
                // null; callers cannot tell the two apart.
                FeatherLogs.LogError($"[Feather] Could not resolve type '{type}' from bucket '{bucketIdentifier}'.");
                return null;
            }
        }

        private object ResolveAny(Type type)
        {
            try
            {
                var method = _resolver.GetType().GetMethod("ResolveAny").MakeGenericMethod(type);
                // ResolveAny takes no arguments, so null is passed as the argument array.
                return method.Invoke(_resolver, null);
            }
            catch
            {
                FeatherLogs.LogError($"[Feather] Could not resolve type '{type}' from any buckets.");
                return null;
            }
        }

        private object ResolveAll(Type type)
        {
            try
            {
                var method = _resolver.GetType().GetMethod("ResolveAll").MakeGenericMethod(type);
                return method.Invoke(_resolver, null);
            }
            catch
            {
                FeatherLogs.LogError($"[Feather] Could not resolve type '{type}' from any buckets.");
                return null;
            }
        }

        private object SmartResolve(Type type, object target)
        {
            object result;
            // Example: for a MonoBehaviour target the lookup order is its GameObject bucket, then
            // the active scene bucket, then the default bucket. Other targets start at the active
            // scene bucket. The first non-null result wins.
            if (target is MonoBehaviour mono)
            {
                result = Resolve(type, mono.gameObject);
                if (result is not null)
                {
                    return result;
                }
            }

            result = Resolve(type, FeatherSettings.ActiveSceneBucketIdentifier);
            if (result is not null)
            {
                return result;
            }
            
            // The default bucket's result is returned even when it is null.
            return Resolve(type, FeatherSettings.DefaultBucketIdentifier);
        }

        public void Inject(object target)
        {
            // Fields and properties are filled before methods run, so an injected method can read
            // members injected earlier in the same call.
            InjectFields(target);
            InjectProperties(target);
            InjectMethods(target);
        }

        private void InjectFields(object target)
        {
            FieldInfo[] fieldInfos = this._dependencyCache.GetInjectableFields(target.GetType());
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                // The three checks are independent. A field with several of these attributes is
                // set once per attribute, and the last value applied stays.
                if (fieldInfo.IsDefined(typeof(InjectAttribute)))
                {
                    HandleInject(target, fieldInfo);
                }

                if (fieldInfo.IsDefined(typeof(InjectAnyAttribute)))
                {
                    object resolvedObject = ResolveAny(fieldInfo.FieldType);
                    // A failed resolution writes null, replacing any value the field already held.
                    fieldInfo.SetValue(target, resolvedObject);
                }

                if (fieldInfo.IsDefined(typeof(InjectAllAttribute)))
                {
                    var fieldType = fieldInfo.FieldType;
                    // Only List<T> itself is accepted; arrays, IList<T> and types deriving from
                    // List<T> are rejected. For List<Enemy>, the element type Enemy is passed to
                    // ResolveAll.
                    if (!fieldType.IsGenericType || fieldType.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>))
                    {
                        FeatherLogs.LogError("[Feather] InjectAll attribute is defined on field '" + fieldInfo.Name + "' which is not a list.", LogImportance.Informative);
                        continue;
                    }

                    Type genericType = fieldType.GetGenericArguments()[0];
                    object resolvedObjects = ResolveAll(genericType);
                    fieldInfo.SetValue(target, resolvedObjects);
                }
            }
        }

        private void InjectProperties(object target)
        {
            PropertyInfo[] propertyInfos = this._dependencyCache.GetInjectableProperties(target.GetType());
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // This follows the same sequence as for fields; the cache has already limited
                // these to writable properties.
                if (propertyInfo.IsDefined(typeof(InjectAttribute)))
                {
                    HandleInject(target, propertyInfo);
                }

                if (propertyInfo.IsDefined(typeof(InjectAnyAttribute)))
                {
                    object resolvedObject = ResolveAny(propertyInfo.PropertyType);
                    propertyInfo.SetValue(target, resolvedObject);
                }

                if (propertyInfo.IsDefined(typeof(InjectAllAttribute)))
                {
                    var propertyType = propertyInfo.PropertyType;
                    if (!propertyType.IsGenericType || propertyType.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>))
                    {
                        FeatherLogs.LogError("[Feather] InjectAll attribute is defined on property '" + propertyInfo.Name + "' which is not a list.", LogImportance.Informative);
                        continue;
                    }

                    Type genericType = propertyType.GetGenericArguments()[0];
                    object resolvedObjects = ResolveAll(genericType);
                    propertyInfo.SetValue(target, resolvedObjects);
                }
            }
        }

        private void InjectMethods(object target)
        {
            // Methods are invoked rather than assigned, so each injected method runs once per
            // Inject call with the resolved arguments.
            MethodInfo[] methodInfos = this._dependencyCache.GetInjectableMethods(target.GetType());
            foreach (MethodInfo methodInfo in methodInfos)
            {
                if (methodInfo.IsDefined(typeof(InjectAttribute)))
                {
                    HandleInject(target, methodInfo);
                }

                if (methodInfo.IsDefined(typeof(InjectAnyAttribute)))
                {
                    // Each parameter is resolved separately from any bucket. A failed one is
                    // passed as null, and the method is still invoked.
                    Type[] types = methodInfo.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
                    object[] resolvedObjects = types.Select(ResolveAny).ToArray();
                    methodInfo.Invoke(target, resolvedObjects);
                }
                
                if (methodInfo.IsDefined(typeof(InjectAllAttribute)))
                {
                    Type[] types = methodInfo.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
                    // A single non-list parameter skips the whole method. For (List<A> a, List<B>
                    // b) the call resolves ResolveAll<A>() and ResolveAll<B>().
                    if (types.Any(type => !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>)))
                    {
                        FeatherLogs.LogError("[Feather] InjectAll attribute is defined on method '" + methodInfo.Name + "' which has a parameter that is not a list.", LogImportance.Informative);
                        continue;
                    }

                    object[] resolvedObjects = types
                        .Select(type => type.GetGenericArguments()[0])
                        .Select(ResolveAll).ToArray();
                    methodInfo.Invoke(target, resolvedObjects);
                }
            }
        }
        
        private void HandleInject(object target, FieldInfo fieldInfo)
        {
            var injectAttribute = (InjectAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(InjectAttribute));
            // Smart resolution ignores CustomBucket, BucketMode and BucketIdentifier.
            if (injectAttribute.Smart)
            {
                fieldInfo.SetValue(target, SmartResolve(fieldInfo.FieldType, target));
                return;
            }
            
            object bucketIdentifier = GetBucketIdentifier(target, injectAttribute.CustomBucket, injectAttribute.BucketMode, injectAttribute.BucketIdentifier);
            // A null identifier leaves the field unchanged, unlike a failed resolution, which
            // writes null.
            if (bucketIdentifier is null)
            {
                FeatherLogs.LogError("[Feather] Inject attribute on field '" + fieldInfo.Name + "' is not set correctly. Ignored injection.", LogImportance.Informative);
                return;
            }
            
            fieldInfo.SetValue(target, Resolve(fieldInfo.FieldType, bucketIdentifier));
        }
        
        private void HandleInject(object target, PropertyInfo propertyInfo)
        {
            var injectAttribute = (InjectAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(InjectAttribute));
            if (injectAttribute.Smart)
            {
                propertyInfo.SetValue(target, SmartResolve(propertyInfo.PropertyType, target));
                return;
            }

            object bucketIdentifier = GetBucketIdentifier(target, injectAttribute.CustomBucket, injectAttribute.BucketMode, injectAttribute.BucketIdentifier);
            if (bucketIdentifier is null)
            {
                FeatherLogs.LogError("[Feather] Inject attribute on property '" + propertyInfo.Name + "' is not set correctly. Ignored injection.", LogImportance.Informative);
                return;
            }

            propertyInfo.SetValue(target, Resolve(propertyInfo.PropertyType, bucketIdentifier));
        }
        
        private void HandleInject(object target, MethodInfo methodInfo)
        {
            var injectAttribute = (InjectAttribute)Attribute.GetCustomAttribute(methodInfo, typeof(InjectAttribute));
            // Parameter types are read up front because both branches resolve one argument per
            // parameter. In the bucket branch, every argument comes from the same bucket.
            Type[] types = methodInfo.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
            if (injectAttribute.Smart)
            {
                // Each parameter is smart-resolved separately, so arguments can come from
                // different buckets.
                methodInfo.Invoke(target, types.Select(type => SmartResolve(type, target)).ToArray());
                return;
            }
            
            object bucketIdentifier = GetBucketIdentifier(target, injectAttribute.CustomBucket, injectAttribute.BucketMode, injectAttribute.BucketIdentifier);
            // When no bucket can be chosen, the method is not invoked at all.
            if (bucketIdentifier is null)
            {
                FeatherLogs.LogError("[Feather] Inject attribute on method '" + methodInfo.Name + "' is not set correctly. Ignored injection.", LogImportance.Informative);
                return;
            }
            
            methodInfo.Invoke(target, types.Select(type => Resolve(type, bucketIdentifier)).ToArray());
        }
        
        private object GetBucketIdentifier(object target, bool customBucket, BucketMode bucketMode, object bucketId)
        {
            // This stays null in three cases: a custom bucket with no identifier, GameObject mode
            // on a target that is not a MonoBehaviour, or a mode matching none of the branches.
            // Callers treat null as a misconfigured attribute.
            object bucketIdentifier = null;
            if (customBucket)
            {
                // A custom bucket overrides BucketMode entirely, and the identifier is used as
                // given.
                bucketIdentifier = bucketId;
            }
            else
            {
                if (bucketMode == BucketMode.GameObject && target is MonoBehaviour mono)
                {
                    bucketIdentifier = mono.gameObject;
                }

                if (bucketMode == BucketMode.Default)
                {
                    bucketIdentifier = FeatherSettings.DefaultBucketIdentifier;
                }

                if (bucketMode == BucketMode.Scene)
                {
                    bucketIdentifier = FeatherSettings.GetSceneBucketIdentifier(target);
                }
            }

            return bucketIdentifier;
        }
    }
}
