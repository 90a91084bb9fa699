/*
 * Holds one instance per interface type in a dictionary keyed by Type, and fails instead of
 * overwriting or ignoring. Adding a type that is already present throws ArgumentException, and
 * removing or getting an absent type throws KeyNotFoundException. The bucket does not update the
 * bucket map, so callers must keep the two in step.
 */
using System;
using System.Collections.Generic;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation.Buckets
{
    public class DependencyBucket : IDependencyBucket
    {
        private readonly Dictionary<Type, IDependency> _dependencies = new Dictionary<Type, IDependency>();
        /// <summary>
        /// Exposes the live dictionary, not a copy; DependencyBucketManager reads its keys to unmap
        /// types before clearing or disposing the bucket.
        /// </summary>
        public Dictionary<Type, IDependency> Dependencies => _dependencies;

        public void AddDependency(Type identifier, IDependency dependency)
        {
            if (!_dependencies.TryAdd(identifier, dependency))
                throw new ArgumentException($"[Feather] Dependency with identifier '{identifier}' already exists.");
        }

        public void RemoveDependency(Type identifier)
        {
            if (!_dependencies.Remove(identifier))
                throw new KeyNotFoundException($"[Feather] No dependency found with identifier '{identifier}'.");
        }

        public IDependency GetDependency(Type identifier)
        {
            if (_dependencies.TryGetValue(identifier, out var dependency))
                return dependency;

            throw new KeyNotFoundException($"[Feather] No dependency found with identifier '{identifier}'.");
        }

        /// <summary>
        /// Empties the bucket without touching the bucket map; the manager unmaps the types first.
        /// </summary>
        public void Clear()
        {
            _dependencies.Clear();
        }
    }
}
