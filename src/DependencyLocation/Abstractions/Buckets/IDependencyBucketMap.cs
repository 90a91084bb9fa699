using System;
using System.Collections.Generic;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets
{
    /// <summary>
    ///     A map, which maps from dependency to bucket.
    /// </summary>
    public interface IDependencyBucketMap
    {
        /// <summary>
        ///     Binds a new dependency to a bucket.
        /// </summary>
        public void BindDependencyToBucket(Type dependency, object bucketIdentifier);

        /// <summary>
        ///     Unbinds a dependency from a bucket.
        /// </summary>
        public void UnbindDependencyToBucket(Type dependency, object bucketIdentifier);

        /// <summary>
        ///     This method tries to find a corresponding list of the buckets associated with the given dependency.<br />
        ///     If it could not find any, an empty hash set of buckets is returned.<br />
        ///     <b> Vital to most dependency retrieving methods. </b>
        /// </summary>
        public HashSet<object> GetBucketsOfDependency(Type dependency);

        /// <summary>
        ///     This method tries to find a corresponding list of the buckets associated with the given dependency.<br />
        ///     If it could not find any, a false is returned.<br />
        /// </summary>
        public bool TryGetBucketsOfDependency(Type dependency, out HashSet<object> buckets);
    }
}
