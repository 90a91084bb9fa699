using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions
{
    /// <summary>
    ///     Abstraction ontop of dependency locations.
    ///     <br />
    ///     This enables having a bigger managed framework and having multiple
    ///     ways of resolving beneath a unified namespace.
    ///     <br />
    ///     Note that the <see cref="IDependencyLocator" /> is intended to be used by <see cref="IDependencyBucket" />s,
    ///     not directly.
    /// </summary>
    public interface IDependencyLocator
    {
        /// <summary>
        /// The buckets that bindings are stored in, keyed by bucket identifier.
        /// </summary>
        public IDependencyBucketManager BucketManager { get; }

        /// <summary>
        /// Adds bindings to buckets; the provider works only through this.
        /// </summary>
        public IBinder Binder { get; }

        /// <summary>
        /// Reads bindings back out of the buckets.
        /// </summary>
        public IResolver Resolver { get; }
    }
}
