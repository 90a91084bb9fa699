using System;
using System.Collections.Generic;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;

namespace Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets
{
    /// <summary>
    ///     A bucket, where each <see cref="IDependency" /> is stored
    ///     with its corresponding interface.
    /// </summary>
    public interface IDependencyBucket
    {
        /// <summary>
        ///     A dictionary containing all the <see cref="IDependency" />'s.
        /// </summary>
        public Dictionary<Type, IDependency> Dependencies { get; }

        /// <summary>
        ///     Binds an <see cref="IDependency" /> to this <see cref="IDependencyBucket" />.
        /// </summary>
        /// <param name="identifier"> The interface, to what the dependency should be bound to. </param>
        /// <param name="dependency"> The implementation of the dependency. </param>
        public void AddDependency(Type identifier, IDependency dependency);

        /// <summary>
        ///     Unbinds an <see cref="IDependency" /> to this <see cref="IDependencyBucket" />.
        /// </summary>
        /// <param name="identifier"> The interface, to what the dependency was bound to. </param>
        public void RemoveDependency(Type identifier);

        /// <summary>
        ///     Gets an <see cref="IDependency" /> for a corresponding interface.
        /// </summary>
        /// <param name="identifier"> The interface, to what this dependency is bound to. </param>
        /// <returns> An <see cref="IDependency" /> for a corresponding interface. </returns>
        public IDependency GetDependency(Type identifier);

        /// <summary>
        ///     Removes all bindings, which are bound to this bucket, but does not
        ///     necessarily dispose of them.
        /// </summary>
        public void Clear();
    }
}
