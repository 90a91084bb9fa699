using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding
{
    /// <summary>
    ///     Handles binding <see cref="IDependency" />'s.
    ///     <br />
    ///     This enables each interface to have a distinct implementation
    ///     within a specific context.
    /// </summary>
    public interface IBinder
    {
        /// <summary>
        ///     Binds a specific implementation for a specific interface ontop of a <see cref="IDependencyBucket" /> with a given identifier.
        /// </summary>
        /// <typeparam name="TInterface"> A bindable interface. </typeparam>
        /// <typeparam name="TImplementation"> A class, which implements the interface. </typeparam>
        /// <param name="implementation"> An instance of the implementation. </param>
        /// <param name="bucketIdentifier"> The identifier of the bucket. </param>
        public void Bind<TInterface, TImplementation>(TImplementation implementation, object bucketIdentifier)
            where TImplementation : TInterface, IDependency;

        /// <summary>
        ///     Unbinds a specific implementation for a specific interface ontop of a <see cref="IDependencyBucket" /> with a given identifier.
        /// </summary>
        /// <typeparam name="TInterface"> A bindable interface. </typeparam>
        /// <param name="bucketIdentifier"> The identifier of the bucket. </param>
        public void Unbind<TInterface>(object bucketIdentifier);
    }
}
