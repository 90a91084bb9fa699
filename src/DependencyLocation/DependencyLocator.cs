/*
 * Bundles the bucket manager, binder and resolver that make up one locator. The string-based
 * constructor wires them so that all three share one DependencyBucketMap, which keeps bucket
 * contents and the type-to-bucket index in agreement.
 */
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;
using Mosaic.Feather.Runtime.DependencyLocation.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation
{
    public class DependencyLocator : IDependencyLocator
    {
        public IDependencyBucketManager BucketManager { get; }
        /// <summary>
        /// Only the string-based constructor assigns this; the other constructor leaves it null.
        /// </summary>
        public DependencyBucketMap DependencyBucketMap { get; }

        public IBinder Binder { get; }
        public IResolver Resolver { get;  }


        public DependencyLocator(IDependencyBucketManager bucketManager, IBinder binder, IResolver resolver)
        {
            BucketManager = bucketManager;
            Binder = binder;
            Resolver = resolver;
        }
        
        public DependencyLocator(string defaultBucketIdentifier, string[] otherBuckets)
        {
            DependencyBucketMap = new DependencyBucketMap();
            BucketManager = new DependencyBucketManager(DependencyBucketMap, defaultBucketIdentifier, otherBuckets);
            Binder = new Binding.Binder(BucketManager, DependencyBucketMap);
            Resolver = new Resolution.Resolver(BucketManager, DependencyBucketMap);
        }
    }
}
