using System.Collections.Generic;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution
{
    /// <summary>
    ///     Handles all resolving from bucket to dependency.
    ///     <br />
    ///     Note that all resolving methods return the last binding, which was before passed.
    /// </summary>
    public interface IResolver
    {
        /// <summary>
        ///     Resolves an implementation.
        /// </summary>
        /// <typeparam name="TInterface"> A bindable interface.  </typeparam>
        /// <param name="bucketIdentifier"> The identifier of the bucket. </param>
        /// <returns> The implementation. </returns>
        public TInterface Resolve<TInterface>(object bucketIdentifier);

        /// <summary>
        ///     Resolves the first binding, which was ever passed, globally.
        /// </summary>
        /// <typeparam name="TInterface"> A bindable interface.  </typeparam>
        /// <returns> The implementation. </returns>
        public TInterface ResolveAny<TInterface>();

        /// <summary>
        ///     Resolves all implementations.
        /// </summary>
        /// <typeparam name="TInterface"> A bindable interface. </typeparam>
        /// <returns> An (ordered) list of all bindings. </returns>
        public List<TInterface> ResolveAll<TInterface>();
    }
}
