/*
 * Fluent steps for registering a dependency: BindBuilder fixes the interface type, To captures the
 * instance, and BindToBuilder either binds into the default bucket or hands off to
 * BindInBucketBuilder to name another bucket. Nothing is registered until a final Bind call
 * reaches IBinder; each step only carries the binder, the instance and the bucket key forward. The
 * constraint repeated on each step requires the instance to implement both the interface and
 * IDependency.
 */
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.Settings;

namespace Mosaic.Feather.Runtime.DependencyLocation.Builders.Binding
{
    public class BindBuilder<TInterface>
    {
        private readonly IBinder _binder;

        public BindBuilder(IBinder binder)
        {
            _binder = binder;
        }

        public BindToBuilder<TInterface, TImplementation> To<TImplementation>(TImplementation implementation)
            where TImplementation : TInterface, IDependency
        {
            return new BindToBuilder<TInterface, TImplementation>(_binder, implementation);
        }
    }

    public class BindInBucketBuilder<TInterface, TImplementation, TBucket>  where TImplementation : TInterface, IDependency
    {
        private readonly IBinder _binder;
        private readonly TImplementation _implementation;
        private readonly object _bucketIdentifier;

        public BindInBucketBuilder(IBinder binder, TImplementation implementation)
        {
            _binder = binder;
            _implementation = implementation;
            // Without an explicit identifier, the bucket is keyed by the Type object, for example
            // typeof(UIBucket) for InBucket<UIBucket>(); a bucket must already exist under that
            // exact key.
            _bucketIdentifier = typeof(TBucket);
        }
        
        public BindInBucketBuilder(IBinder binder, TImplementation implementation, TBucket bucketIdentifier)
        {
            _binder = binder;
            _implementation = implementation;
            // Here the passed value itself is the key, such as a string or a GameObject, boxed
            // when TBucket is a value type.
            _bucketIdentifier = bucketIdentifier;
        }

        public void Bind()
        {
            _binder.Bind<TInterface, TImplementation>(_implementation, _bucketIdentifier);
        }
    }
    
    public class BindToBuilder<TInterface, TImplementation> 
        where TImplementation : TInterface, IDependency
    {
        private readonly IBinder _binder;
        private readonly TImplementation _implementation;

        public BindToBuilder(IBinder binder, TImplementation implementation)
        {
            _binder = binder;
            _implementation = implementation;
        }

        /// <summary>
        /// Places the dependency into a specific bucket.
        /// </summary>
        public BindInBucketBuilder<TInterface, TImplementation, TBucket> InBucket<TBucket>()
        {
            // Because the key is typeof(TBucket), InBucket<string>() targets a bucket keyed by
            // typeof(string), not any particular string.
            return new BindInBucketBuilder<TInterface, TImplementation, TBucket>(_binder, _implementation);
        }
        
        public BindInBucketBuilder<TInterface, TImplementation, TBucket> InBucket<TBucket>(TBucket bucketIdentifier)
        {
            return new BindInBucketBuilder<TInterface, TImplementation, TBucket>(_binder, _implementation, bucketIdentifier);
        }
        
        /// <summary>
        /// Places the dependency into the Default bucket.
        /// </summary>
        public void Bind()
        {
            // The identifier is the settings string that the locator's default bucket was created
            // under.
            _binder.Bind<TInterface, TImplementation>(_implementation, FeatherSettings.DefaultBucketIdentifier);
        }
    }
}
