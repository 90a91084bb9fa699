using Mosaic.Feather.Runtime.DependencyLocation.Abstractions;
using Mosaic.Feather.Runtime.DependencyLocation.Builders.Binding;
using Mosaic.Feather.Runtime.DependencyLocation.Builders.Resolution;
using Mosaic.Feather.Runtime.Settings;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyLocation
{
    /// <summary>
    /// Global entry point; every call goes through the single locator built at startup.
    /// </summary>
    public static class FeatherDL
    {
        public static IDependencyLocator DependencyLocator { get; private set; }

        /// <summary>
        /// Runs after assemblies load and before any scene loads, so helper Awake calls find the
        /// locator ready.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
        private static void Initialize()
        {
            // Reading settings here loads the configuration asset, so a missing asset fails at
            // startup.
            DependencyLocator = new DependencyLocator(FeatherSettings.DefaultBucketIdentifier, FeatherSettings.OtherBuckets);
        }
        
        #region Bucket Management
        
        public static void CreateBucket(object bucketIdentifier)
        {
            DependencyLocator.BucketManager.CreateBucket(bucketIdentifier);
        }

        public static void ClearBucket(object bucketIdentifier)
        {
            DependencyLocator.BucketManager.ClearBucket(bucketIdentifier);
        }

        /// <summary>
        /// Also removes this bucket's entries from the type-to-bucket map so Any and All stop
        /// returning them.
        /// </summary>
        public static void DisposeBucket(object bucketIdentifier)
        {
 
            DependencyLocator.BucketManager.DisposeBucket(bucketIdentifier);
        }

        /// <summary>
        /// Disposes every bucket, including scene and object ones, then recreates only the
        /// configured buckets.
        /// </summary>
        public static void ResetBuckets()
        {
            DependencyLocator.BucketManager.ResetBuckets();
        }

        #endregion
        
        #region Binding

        /// <summary>
        /// Initiates the Fluent Binding Pipeline.
        /// Example: FeatherDL.Bind<IMyService>().To<MyService>(myServiceInstance).InBucket<UIBucket>().Bind();
        /// </summary>
        /// <typeparam name="TInterface">The interface or base class the dependency will be registered under.</typeparam>
        public static BindBuilder<TInterface> Bind<TInterface>()
        {
            return new BindBuilder<TInterface>(DependencyLocator.Binder);
        }

        /// <summary>
        /// Initiates the Fluent Unbind Pipeline.
        /// Example: FeatherDL.Unbind<IMyService>().FromBucket<UIBucket>().Unbind();
        /// </summary>
        /// <typeparam name="TInterface">The interface or base class to unbind.</typeparam>
        public static UnbindBuilder<TInterface> Unbind<TInterface>()
        {
            return new UnbindBuilder<TInterface>(DependencyLocator.Binder);
        }
        
        #endregion
        
        #region Resolution

        /// <summary>
        /// Initiates the Fluent Resolution Pipeline.
        /// Example: var myService = FeatherDL.Resolve<IMyService>().Any();
        /// </summary>
        /// <typeparam name="TInterface">The type you are requesting.</typeparam>
        public static ResolveBuilder<TInterface> Resolve<TInterface>()
        {
            return new ResolveBuilder<TInterface>(DependencyLocator.Resolver);
        }
        
        #endregion
    }
}
