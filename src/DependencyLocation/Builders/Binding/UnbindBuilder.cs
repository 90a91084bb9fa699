/*
 * Fluent steps for removing a dependency, which mirror the bind builders: UnbindBuilder fixes the
 * interface type and picks a bucket key, and UnbindFromBucketBuilder performs the removal through
 * IBinder when Unbind is called. The bucket key is typeof(TBucket), a supplied value, or the
 * default identifier from FeatherSettings.
 */
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.Settings;

namespace Mosaic.Feather.Runtime.DependencyLocation.Builders.Binding
{
    
    public class UnbindBuilder<TInterface>
    {
        private readonly IBinder _binder;

        public UnbindBuilder(IBinder binder)
        {
            _binder = binder;
        }
        
        public UnbindFromBucketBuilder<TInterface, TBucket> FromBucket<TBucket>()
            where TBucket : notnull
        {
            return new UnbindFromBucketBuilder<TInterface, TBucket>(_binder);
        }

        public UnbindFromBucketBuilder<TInterface, TBucket> FromBucket<TBucket>(TBucket identifier)
        {
            return new UnbindFromBucketBuilder<TInterface, TBucket>(_binder, identifier);
        }
        
        public UnbindFromBucketBuilder<TInterface, string> FromDefaultBucket()
        {
            // Uses the settings' default string, so it matches dependencies bound through
            // BindToBuilder.Bind().
            return new UnbindFromBucketBuilder<TInterface, string>(
                _binder,
                FeatherSettings.DefaultBucketIdentifier
            );
        }
    }
    
    public class UnbindFromBucketBuilder<TInterface, TBucket>
    {
        private readonly IBinder _binder;
        private readonly object _bucketIdentifier;


        
        public UnbindFromBucketBuilder(IBinder binder)
        {
            _binder = binder;
            // Keying by the Type object matches the type-only overload of BindInBucketBuilder, so
            // a dependency bound with InBucket<T>() is removed with FromBucket<T>().
            _bucketIdentifier = typeof(TBucket);
        }
        public UnbindFromBucketBuilder(IBinder binder, TBucket bucketIdentifier)
        {
            _binder = binder;
            _bucketIdentifier = bucketIdentifier;
        }

        public void Unbind()
        {
            _binder.Unbind<TInterface>(_bucketIdentifier);
        }
    }
}
