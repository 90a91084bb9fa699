/*
 * Answers lookups either from a named bucket or through the bucket map, which lists the buckets
 * holding an interface type. Resolve and ResolveAny throw on a missing bucket, a missing type or a
 * failed cast. ResolveAll collects what it can, skips failures and returns an empty list when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;

namespace Mosaic.Feather.Runtime.DependencyLocation.Resolution
{
    public class Resolver : IResolver
    {
        private readonly IDependencyBucketManager _bucketManager;
        private readonly IDependencyBucketMap _dependencyBucketMap;

        public Resolver(IDependencyBucketManager bucketManager, IDependencyBucketMap dependencyBucketMap)
        {
            _bucketManager = bucketManager ?? throw new ArgumentNullException(nameof(bucketManager), "[Feather] Bucket manager cannot be null.");
            _dependencyBucketMap = dependencyBucketMap ?? throw new ArgumentNullException(nameof(dependencyBucketMap), "[Feather] Dependency bucket map cannot be null.");
        }
        
        public TInterface Resolve<TInterface>(object bucketIdentifier)
        {
            var dependency = _bucketManager.GetBucket(bucketIdentifier).GetDependency(typeof(TInterface));
           
            // Dependencies are stored as IDependency under a key type, so this pattern check
            // confirms the instance implements TInterface before returning it.
            if (dependency is TInterface result) 
                return result;
            
            throw new InvalidCastException($"[Feather] Dependency in bucket '{bucketIdentifier}' cannot be cast to type '{typeof(TInterface)}'.");
        }
        
        public TInterface ResolveAny<TInterface>()
        {
            if (!_dependencyBucketMap.TryGetBucketsOfDependency(typeof(TInterface), out var buckets))
                throw new KeyNotFoundException($"[Feather] No dependency found for type '{typeof(TInterface)}' in any bucket.");

            // A HashSet has no defined order, so when several buckets hold the type, First() picks
            // whichever the set enumerates first, not necessarily the default or the earliest
            // bound.
            if (_bucketManager.GetBucket(buckets.First()).GetDependency(typeof(TInterface)) is TInterface result)
                return result;

            throw new InvalidCastException($"[Feather] Dependency in bucket '{buckets.First()}' cannot be cast to type '{typeof(TInterface)}'.");
        }
        
        public List<TInterface> ResolveAll<TInterface>()
        {
            var results = new List<TInterface>();

            if (!_dependencyBucketMap.TryGetBucketsOfDependency(typeof(TInterface), out var buckets) || buckets == null)
                return results; 
            
            // Enumerates the live set from the map; if a listed bucket or entry is gone, GetBucket
            // or GetDependency throws, and the catch skips that bucket so the rest are still
            // collected.
            foreach (var bucketId in buckets)
            {
                try
                {
                    var bucket = _bucketManager.GetBucket(bucketId);
                    var dependency = bucket.GetDependency(typeof(TInterface));
            
                    if (dependency is TInterface result)
                    {
                        results.Add(result);
                    }
                }
                catch
                {
                    continue;
                }
            }
    
            return results;
        }
    }
}
