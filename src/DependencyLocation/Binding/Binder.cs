/*
 * Registers and removes a dependency by updating two stores in turn: the bucket that holds the
 * instance keyed by its interface type, and the shared map from interface type to the buckets
 * holding it. The bucket is always updated first and the map second, so an exception from the
 * bucket step leaves the map untouched.
 */
using System;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation.Binding
{
    public class Binder : IBinder
    {
        private readonly IDependencyBucketManager _bucketManager;
        private readonly IDependencyBucketMap _dependencyBucketMap;

        public Binder(IDependencyBucketManager bucketManager, IDependencyBucketMap dependencyBucketMap)
        {
            _bucketManager = bucketManager ?? throw new ArgumentNullException(nameof(bucketManager), "[Feather] Bucket manager cannot be null.");
            _dependencyBucketMap = dependencyBucketMap ?? throw new ArgumentNullException(nameof(dependencyBucketMap), "[Feather] Dependency bucket map cannot be null.");
        }
        
        
        public void Bind<TInterface, TImplementation>(TImplementation implementation, object bucketIdentifier) where TImplementation : TInterface, IDependency
        {
            if (implementation == null) throw new ArgumentNullException(nameof(implementation), "[Feather] Implementation cannot be null.");
            
            // With the bucket classes in this code, an unknown bucket identifier throws
            // KeyNotFoundException, and binding the same interface twice in one bucket throws
            // ArgumentException.
            _bucketManager.GetBucket(bucketIdentifier).AddDependency(typeof(TInterface), implementation);
            _dependencyBucketMap.BindDependencyToBucket(typeof(TInterface), bucketIdentifier);
        }

        public void Unbind<TInterface>(object bucketIdentifier)
        {
            // Removing an interface the bucket does not hold throws, so the map entry is dropped
            // only after a successful removal.
            _bucketManager.GetBucket(bucketIdentifier).RemoveDependency(typeof(TInterface));
            _dependencyBucketMap.UnbindDependencyToBucket(typeof(TInterface), bucketIdentifier);
        }
    }
}
