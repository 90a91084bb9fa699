/*
 * Owns the buckets, keyed by any object identifier, such as strings from settings, scenes or
 * GameObjects. It keeps the bucket map consistent by unbinding each type a bucket holds before
 * that bucket is emptied or removed. The constructor that takes identifiers creates the default
 * bucket plus any extras and stores the identifiers, so ResetBuckets can dispose everything and
 * rebuild the same starting set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets;

namespace Mosaic.Feather.Runtime.DependencyLocation.Buckets
{
    public class DependencyBucketManager : IDependencyBucketManager
    {
        private readonly Dictionary<object, IDependencyBucket> _buckets = new ();
        public Dictionary<object, IDependencyBucket> Buckets => _buckets;

        private DependencyBucketMap _bucketMap;
        private string _defaultBucketIdentifier;
        private string[] _otherIdentifiers;

        public DependencyBucketManager()
        {
            
        }

        /// <summary>
        /// otherIdentifiers may be null, which leaves only the default bucket; an identifier
        /// repeated among them, or equal to the default, makes CreateBucket throw.
        /// </summary>
        public DependencyBucketManager(DependencyBucketMap bucketMap, string defaultBucketIdentifier, string[] otherIdentifiers = null)
        {
            _bucketMap = bucketMap;
            _defaultBucketIdentifier = defaultBucketIdentifier;
            _otherIdentifiers = otherIdentifiers;

            CreateDefaultBuckets(defaultBucketIdentifier, otherIdentifiers);
        }

        private void CreateDefaultBuckets(string defaultBucketIdentifier, string[] otherIdentifiers = null)
        {
            CreateBucket(defaultBucketIdentifier);
            
            if (otherIdentifiers == null)
                return;
            
            foreach (var otherIdentifier in otherIdentifiers)
            {
                CreateBucket(otherIdentifier);
            }
        }

        /// <summary>
        /// Keys are compared with the default equality of their type, so two equal strings name the
        /// same bucket.
        /// </summary>
        public void CreateBucket(object identifier)
        {
            if (_buckets.ContainsKey(identifier))
                throw new ArgumentException($"[Feather] Bucket with identifier '{identifier}' already exists.");

            _buckets[identifier] = new DependencyBucket();
        }

        public void ClearBucket(object identifier)
        {
            if (_buckets.TryGetValue(identifier, out var bucket))
            {
                // Each type is unmapped from this bucket while the dictionary is still intact;
                // bucket.Clear runs only after the loop has finished reading the keys.
                foreach (var dependency in bucket.Dependencies.Keys)
                    _bucketMap.UnbindDependencyToBucket(dependency, identifier);

                bucket.Clear();
                return;
            }

            throw new KeyNotFoundException($"[Feather] No bucket found with identifier '{identifier}'.");
        }

        public void DisposeBucket(object identifier)
        {
            if (!_buckets.TryGetValue(identifier, out var bucket))
                throw new KeyNotFoundException($"[Feather] No bucket found with identifier '{identifier}'.");

            // Unmapping first keeps the map from sending resolvers to a bucket that the Remove
            // below takes away.
            foreach (var dependency in bucket.Dependencies.Keys)
            {
                _bucketMap.UnbindDependencyToBucket(dependency, identifier);
            }

            if (_buckets.Remove(identifier))
                return;

            throw new KeyNotFoundException($"[Feather] No bucket found with identifier '{identifier}'.");
        }

        public void ClearAllBuckets()
        {
            foreach (var identifier in _buckets.Keys.ToArray()) // use ToArray to avoid modifying collection while iterating
                ClearBucket(identifier);
        }

        public void DisposeAllBuckets()
        {
            // ToArray is needed here too, because DisposeBucket removes entries from _buckets
            // while the loop runs.
            foreach (var identifier in _buckets.Keys.ToArray())
                DisposeBucket(identifier);
        }
        
        public void ResetBuckets()
        {
            DisposeAllBuckets();
            // Every bucket is disposed, including ones added later through CreateBucket, before
            // the stored default and extra identifiers are recreated as empty buckets.
            CreateDefaultBuckets(_defaultBucketIdentifier,  _otherIdentifiers);
        }

        public IDependencyBucket GetBucket(object identifier)
        {
            if (_buckets.TryGetValue(identifier, out var bucket))
                return bucket;

            throw new KeyNotFoundException($"[Feather] No bucket found with identifier '{identifier}'.");
        }
    }
}
