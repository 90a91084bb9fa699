/*
 * Turns the results of attributed methods into binder registrations. Provide asks the shared cache
 * for the providable methods of the target's runtime type and sends each one through the
 * single-value or list path. Both paths first work out a bucket identifier from the attribute and
 * skip the method when it comes out null. They then invoke the method and bind each result through
 * reflection into the binder's generic Bind. Failures there are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.Logs;
using Mosaic.Feather.Runtime.Settings;
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine;
using IDependency = Mosaic.Feather.Runtime.Abstractions.Dependency.IDependency;

namespace Mosaic.Feather.Runtime.DependencyInjection.Handling
{
    /// <summary>
    ///     A provider, which provides dependencies for <see cref="IDependencyLocator" />.
    /// </summary>
    public class Provider : IProvider
    {
        private readonly IBinder _binder;
        private readonly IDependencyCache _dependencyCache;

        /// <summary>
        ///     Creates a new <see cref="IProvider" />.
        /// </summary>
        public Provider(IBinder binder, IDependencyCache dependencyCache)
        {
            _binder = binder;
            _dependencyCache = dependencyCache;
        }

        /// <summary>
        /// Bind's type arguments are only known at runtime, so they are built here as the bind type
        /// plus the implementation's concrete type. Any exception from lookup, construction or
        /// invocation is caught, logged at low importance, and that binding is skipped. This
        /// includes an implementation that does not meet the binder's constraints.
        /// </summary>
        private void Bind(Type type, object implementation, object bucketIdentifier)
        {
            try
            {
                _binder.GetType().GetMethod("Bind")!
                    .MakeGenericMethod(type, implementation.GetType())
                    .Invoke(_binder, new[] { implementation, bucketIdentifier });
            }
            catch
            {
                FeatherLogs.LogError($"[Feather] Could not bind type '{type}' in bucket '{bucketIdentifier}'.", LogImportance.Low);
            }
        }

        /// <summary>
        ///     Provides the given target. Only the implementation can be given to <see cref="IDependencyLocator" />.
        /// </summary>
        public void Provide(object target)
        {
            // Scan for provide methods and their respected attributes.
            // This enables to directly merge normal Provide- and ProvideAll-Attributes.
            foreach (MethodInfo methodInfo in _dependencyCache.GetProvidableMethods(target.GetType()))
            {
                // The two checks are independent, so a method carrying both attributes is invoked
                // and bound once by each path.
                if (methodInfo.IsDefined(typeof(ProvideAttribute)))
                    HandleProvide(target, methodInfo);

                if (methodInfo.IsDefined(typeof(ProvideAllAttribute)))
                    HandleProvideAll(target, methodInfo);
            }
        }

        private void HandleProvide(object target, MethodInfo methodInfo)
        {
            ProvideAttribute attribute = (ProvideAttribute)Attribute.GetCustomAttribute(methodInfo, typeof(ProvideAttribute));
            // A null result means the attribute could not yield a bucket, for example GameObject
            // mode on a target that is not a MonoBehaviour.
            object bucketIdentifier = GetBucketIdentifier(target, attribute.CustomBucket, attribute.BucketMode, attribute.BucketIdentifier);
            if (bucketIdentifier == null)
            {
                FeatherLogs.LogError($"[Feather] Provide attribute on method '{methodInfo.Name}' is not set correctly. Ignored provision.", LogImportance.High);
                return;
            }

            // The method is invoked with no arguments, so providing methods must be parameterless.
            object dependency = methodInfo.Invoke(target, null);
            // The declared return type wins over the runtime type: a method declared to return
            // IAudio that returns an AudioService is bound under IAudio.
            Type type = DetermineBindType(methodInfo, dependency.GetType());

            // Bind the dependency.
            Bind(type, dependency, bucketIdentifier);
        }

        private void HandleProvideAll(object target, MethodInfo methodInfo)
        {
            ProvideAllAttribute attribute = (ProvideAllAttribute)Attribute.GetCustomAttribute(methodInfo, typeof(ProvideAllAttribute));
            object bucketIdentifier = GetBucketIdentifier(target, attribute.CustomBucket, attribute.BucketMode, attribute.BucketIdentifier);
            if (bucketIdentifier == null)
            {
                FeatherLogs.LogError($"[Feather] ProvideAll attribute on method '{methodInfo.Name}' is not set correctly. Ignored provision.", LogImportance.High);
                return;
            }

            // The as-cast only succeeds for List<IDependency> itself, so a method returning
            // List<IAudio> yields null and is rejected below.
            List<IDependency> dependencies = methodInfo.Invoke(target, null) as List<IDependency>;
            if (dependencies == null)
            {
                FeatherLogs.LogError($"[Feather] ProvideAll attribute cannot cast the return type of method '{methodInfo.Name}' to List<IDependency>.", LogImportance.High);
                return;
            }

            foreach (IDependency dependency in dependencies)
            {
                // List elements have no declared type of their own, so each bind type is inferred
                // from the element's interfaces.
                Type type = DetermineImplicitBindType(methodInfo, dependency.GetType());

                // Bind the dependency.
                Bind(type, dependency, bucketIdentifier);
            }
        }

        /// <summary>
        /// A custom bucket returns its given identifier unchanged, even when null. Otherwise at
        /// most one of the mode checks below assigns, since the modes are distinct.
        /// </summary>
        private object GetBucketIdentifier(object target, bool customBucket, BucketMode bucketMode, object bucketId)
        {
            object bucketIdentifier = null;
            if (customBucket)
            {
                bucketIdentifier = bucketId;
            }
            else
            {
                if (bucketMode == BucketMode.GameObject && target is MonoBehaviour monoBehaviour)
                    bucketIdentifier = monoBehaviour.gameObject;
                if (bucketMode == BucketMode.Default)
                    bucketIdentifier = FeatherSettings.DefaultBucketIdentifier;
                if (bucketMode == BucketMode.Scene)
                    bucketIdentifier = FeatherSettings.GetSceneBucketIdentifier(target);
            }

            return bucketIdentifier;
        }

        private Type DetermineBindType(MethodInfo methodInfo, Type type)
        {
            return methodInfo.ReturnType;
        }

        /// <summary>
        /// The first interface that extends IDependency is preferred, so a class implementing
        /// IDependency and IAudio : IDependency binds as IAudio. Failing that, any other interface
        /// is used, so IDependency plus IDisposable binds as IDisposable. Failing that, the
        /// concrete type is used. Picks are in the order GetInterfaces returns them.
        /// </summary>
        private Type DetermineImplicitBindType(MethodInfo methodInfo, Type type)
        {
            Type[] interfaceTypes = type.GetInterfaces();

            Type mostSpecificMatch = interfaceTypes.FirstOrDefault(item => item != typeof(IDependency) && typeof(IDependency).IsAssignableFrom(item));
            if (mostSpecificMatch is not null)
                return mostSpecificMatch;

            Type[] leftoverInterfaces = interfaceTypes.Where(item => item != typeof(IDependency)).ToArray();
            return leftoverInterfaces.Length > 0
                ? leftoverInterfaces[0]
                : type;
        }
    }
}
