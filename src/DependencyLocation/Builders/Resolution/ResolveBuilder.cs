/*
 * Starts a lookup for one interface type. It either names a bucket and hands off to
 * ResolveFromBucketBuilder, or asks the resolver to search every bucket the map lists for that
 * type.
 */
using System.Collections.Generic;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;
using Mosaic.Feather.Runtime.Settings;

namespace Mosaic.Feather.Runtime.DependencyLocation.Builders.Resolution
{
    public class ResolveBuilder<TInterface>
    {
        private readonly IResolver _resolver;

        public ResolveBuilder(IResolver resolver)
        {
            _resolver = resolver;
        }

        public ResolveFromBucketBuilder<TInterface, TBucket> FromBucket<TBucket>()
            where TBucket : notnull
        {
            return new ResolveFromBucketBuilder<TInterface, TBucket>(_resolver);
        }

        public ResolveFromBucketBuilder<TInterface, TBucket> FromBucket<TBucket>(TBucket identifier)
        {
            return new ResolveFromBucketBuilder<TInterface, TBucket>(_resolver, identifier);
        }

        public ResolveFromBucketBuilder<TInterface, string> FromDefaultBucket()
        {
            return new ResolveFromBucketBuilder<TInterface, string>(
                _resolver,
                FeatherSettings.DefaultBucketIdentifier
            );
        }
        
        public TInterface Any() => _resolver.ResolveAny<TInterface>();
        public List<TInterface> All() => _resolver.ResolveAll<TInterface>();
        
        public TInterface AnySafe()
        {
            // Any exception, including a missing type or a failed cast, becomes default, which is
            // null for reference types, so callers cannot tell absence from failure.
            try { return _resolver.ResolveAny<TInterface>(); } catch { return default; }
        }

        public List<TInterface> AllSafe()
        {
            // A failure yields a fresh empty list, the same result as when no bucket holds the
            // type.
            try { return _resolver.ResolveAll<TInterface>(); } catch { return new List<TInterface>(); }
        }
    }
}
