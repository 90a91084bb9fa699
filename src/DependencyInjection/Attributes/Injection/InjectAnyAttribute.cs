using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection
{
    /// <summary>
    ///     Marks the property to be used for injecting from <see cref="IInjector" />.
    ///     <br />
    ///     This property allows you to potentially retrieve <br />
    ///     <see cref="ProvideAttribute" /> and <see cref="ProvideAllAttribute" /> <br />
    ///     without knowing whether these attributes are used.<br />
    ///     <br />
    ///     This property... <br />
    ///     - does not need to be public! It can be protected or private. <br />
    ///     - type is <see cref="IDependency" />.<br />
    /// </summary>
    public class InjectAnyAttribute : BaseInjectAttribute
    {
    }
}
