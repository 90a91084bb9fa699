using System;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection
{
    /// <summary>
    ///     Marks the property to be used for injecting from <see cref="IInjector" />.
    ///     <br />
    ///     This property must be of type <see cref="IDependency" />,
    ///     but does not need to be public! It can be private or protected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : BaseInjectAttribute
    {
        /// <summary>
        ///     Whether this injection should take care of smart injection.
        /// </summary>
        public bool Smart { get; private set; }
        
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
        ///     Marks the property or field to be used for injecting from <see cref="IInjector" />.<br />
        ///     The bucket identifier is automatically resolved by the following... <br />
        ///     - If property or field: target type <br />
        ///     - If method: Method name <br />
        /// </summary>
        public InjectAttribute()
        {
            // Only this constructor sets Smart; the other two leave it false. Here BucketMode is
            // left at Default and CustomBucket at false.
            Smart = true;
        }

        /// <summary>
        ///     Marks the property or field to be used for injecting from <see cref="IInjector" />.<br />
        ///     The bucket identifier will be the value of the <paramref name="bucketMode" />.
        /// </summary>
        public InjectAttribute(BucketMode bucketMode)
        {
            // Smart and CustomBucket stay false.
            BucketMode = bucketMode;
        }

        /// <summary>
        ///     Marks the property or field to be used for injecting from <see cref="IInjector" />.<br />
        ///     The bucket identifier will be the value of the <paramref name="bucketIdentifier" />.
        /// </summary>
        public InjectAttribute(object bucketIdentifier)
        {
            // CustomBucket overrides BucketMode; Smart stays false.
            CustomBucket = true;
            BucketIdentifier = bucketIdentifier;
        }
    }
}
