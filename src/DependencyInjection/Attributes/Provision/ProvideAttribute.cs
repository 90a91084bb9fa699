using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using UnityEngine;
using IDependency = Mosaic.Feather.Runtime.Abstractions.Dependency.IDependency;

namespace Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision
{
    /// <summary>
    ///     Marks the method to be used for providing from <see cref="IProvider" />.
    ///     <br />
    ///     This method returns an <see cref="IDependency" />.
    /// </summary>
    public class ProvideAttribute : BaseProvideAttribute
    {
        /// <summary>
        ///     The bucket mode of the defined bucket.
        /// </summary>
        public BucketMode BucketMode { get; private set; }

        /// <summary>
        ///     Whether to avoid using <see cref="BucketMode" />.
        /// </summary>
        public bool CustomBucket { get; private set; }

        /// <summary>
        ///     If <see cref="CustomBucket" />, this is used for the bucket identifier.
        /// </summary>
        public object BucketIdentifier { get; private set; }

        /// <summary>
        ///     Marks the method to be used for providing from <see cref="IProvider" />.
        ///     <br />
        ///     This method returns an <see cref="IDependency" />.<br />
        ///     The bucket identifier will be the value of <paramref name="bucketMode" />.
        /// </summary>
        public ProvideAttribute(BucketMode bucketMode)
        {
            // CustomBucket stays false, so the provider resolves the bucket from this mode.
            BucketMode = bucketMode;
        }

        /// <summary>
        ///     Marks the method to be used for providing from <see cref="IProvider" />.
        ///     <br />
        ///     This method returns an <see cref="IDependency" />.<br />
        ///     The bucket identifier will be the value of <paramref name="bucketIdentifier" />.
        /// </summary>
        public ProvideAttribute(object bucketIdentifier)
        {
            // BucketMode is ignored when CustomBucket is true. A null identifier makes the
            // provider skip this provision with an error.
            CustomBucket = true;
            BucketIdentifier = bucketIdentifier;
        }
    }
}
