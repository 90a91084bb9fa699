using System.Collections.Generic;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets
{
    /// <summary>
    ///     A bucket manager, which manages buckets, namely
    ///     the <see cref="IDependencyBucket" />.<br />
    /// </summary>
    public interface IDependencyBucketManager
    {
        /// <summary>
        ///     A dictionary, which contains a mapping from bucket identifier
        ///     to the bucket itself.
        /// </summary>
        public Dictionary<object, IDependencyBucket> Buckets { get; }

        /// <summary>
        ///     Creates a new <see cref="IDependencyBucket" /> within this given manager.
        /// </summary>
        /// <param name="identifier">
        ///     The identifier, to which this <see cref="IDependencyBucket" /> should be bound to.
        /// </param>
        public void CreateBucket(object identifier);

        /// <summary>
        ///     Completely clears a <see cref="IDependencyBucket" />, but does not necessarily dispose of the
        ///     bindings from within.
        /// </summary>
        /// <param name="identifier"> The identifier, to which this bucket is bound to. </param>
        public void ClearBucket(object identifier);

        /// <summary>
        ///     Completely disposes of a <see cref="IDependencyBucket" />.
        /// </summary>
        /// <param name="identifier"> The identifier, to which this bucket is bound to. </param>
        public void DisposeBucket(object identifier);

        /// <summary>
        ///     Clears all the buckets.
        /// </summary>
        public void ClearAllBuckets();

        /// <summary>
        ///     Disposes of all the buckets.
        /// </summary>
        public void DisposeAllBuckets();

        /// <summary>
        ///     Clears and resets all the buckets.
        /// </summary>
        public void ResetBuckets();

        /// <summary>
        ///     Gets an <see cref="IDependencyBucket" />.
        /// </summary>
        /// <param name="identifier"> The identifier, to which this bucket is bound to. </param>
        public IDependencyBucket GetBucket(object identifier);
    }
}
