using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using UnityEngine;
using IDependency = Mosaic.Feather.Runtime.Abstractions.Dependency.IDependency;

namespace Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision
{
    /// <summary>
    ///     Marks the method to be used for providing from <see cref="IProvider" />.
    ///     <br />
    ///     This method returns a list of <see cref="IDependency" />'s.
    /// </summary>
    public class ProvideAllAttribute : BaseProvideAttribute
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
        ///     This method returns a list of <see cref="IDependency" />'s.<br />
        ///     The bucket identifier will be the value of <paramref name="bucketMode" />.
        /// </summary>
        public ProvideAllAttribute(BucketMode bucketMode)
        {
            // CustomBucket stays false, so the provider resolves the bucket from this mode.
            BucketMode = bucketMode;
        }

        /// <summary>
        ///     Marks the method to be used for providing from <see cref="IProvider" />.
        ///     <br />
        ///     This method returns a list of <see cref="IDependency" />'s.<br />
        ///     The bucket identifier will be the value of <paramref name="bucketIdentifier" />.
        /// </summary>
        public ProvideAllAttribute(object bucketIdentifier)
        {
            // BucketMode keeps its default of Default here but is ignored, because CustomBucket
            // takes precedence. A null identifier makes the provider log an error and skip the
            // provision.
            CustomBucket = true;
            BucketIdentifier = bucketIdentifier;
        }
    }
}
