/*
 * Holds the resolver and a bucket key, either typeof(TBucket) or a supplied value, and resolves
 * the interface from exactly that bucket.
 */
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;

namespace Mosaic.Feather.Runtime.DependencyLocation.Builders.Resolution
{
    public class ResolveFromBucketBuilder<TInterface,  TBucket>
    {
        private readonly IResolver _resolver;
        private readonly object _bucketIdentifier;


        public ResolveFromBucketBuilder(IResolver resolver)
        {
            _resolver  = resolver;
            _bucketIdentifier =  typeof(TBucket);
        }
        
        public ResolveFromBucketBuilder(IResolver resolver, TBucket bucketIdentifier)
        {
            _resolver  = resolver;
            _bucketIdentifier =  bucketIdentifier;
        }

        public TInterface Resolve()
        {
            // Does not fall back to other buckets: a missing bucket or type throws
            // KeyNotFoundException, and a failed cast throws InvalidCastException.
            return _resolver.Resolve<TInterface>(_bucketIdentifier);
        }
    }
}
