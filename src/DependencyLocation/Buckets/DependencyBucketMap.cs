/*
 * Keeps the reverse index from interface type to the set of bucket identifiers that hold it, which
 * lets the resolver find a type without being told a bucket. Binding adds to the set or creates
 * it, and unbinding removes from it and drops the type's entry once the set is empty.
 */
using System;
using System.Collections.Generic;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation.Buckets
{
    public class DependencyBucketMap : IDependencyBucketMap
    {
        public Dictionary<Type, HashSet<object>> Map { get; } = new();
        
        public void BindDependencyToBucket(Type dependency, object bucketIdentifier)
        {
            if (Map.TryGetValue(dependency, out var buckets) && buckets != null)
            {
                // A HashSet ignores repeats, so binding the same type to the same bucket twice
                // leaves one entry.
                buckets.Add(bucketIdentifier);
                return;
            }

            Map[dependency] = new HashSet<object> { bucketIdentifier };
        }

        public void UnbindDependencyToBucket(Type dependency, object bucketIdentifier)
        {
            if (Map.TryGetValue(dependency, out var buckets) && buckets != null)
                buckets.Remove(bucketIdentifier);

            // buckets stays null for an unmapped type, so nothing is removed; for example, a type
            // in buckets A and B loses its key only after both are unbound.
            if (buckets?.Count == 0)
                Map.Remove(dependency);
        }

        
        /// <summary>
        /// Returns a new empty set for a type bound to no bucket.
        /// </summary>
        public HashSet<object>  GetBucketsOfDependency(Type dependency)
        {
            // The stored set itself is returned, so a caller that changes it changes the map.
            if (Map.TryGetValue(dependency, out var buckets) && buckets is { Count: > 0 })
                return buckets;

            return new HashSet<object>();
        }

        /// <summary>
        /// False with an empty set for a type bound to no bucket; any lookup failure gives false
        /// with a null set.
        /// </summary>
        public bool TryGetBucketsOfDependency(Type dependency, out HashSet<object> buckets)
        {
            try
            {
                buckets = GetBucketsOfDependency(dependency);
                return buckets.Count > 0;
            }
            catch (KeyNotFoundException)
            {
                buckets = null;
                return false; 
            }
            catch(Exception)
            {
                // A null type makes the dictionary lookup throw ArgumentNullException, which is
                // caught here.
                buckets = null;
                return false;
            }
        }
    }
}
