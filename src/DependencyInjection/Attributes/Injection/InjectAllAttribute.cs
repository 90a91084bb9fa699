using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using IDependency = Mosaic.Feather.Runtime.Abstractions.Dependency.IDependency;

namespace Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection
{
    /// <summary>
    ///     Marks the property to be used for injecting from <see cref="IInjector" />.
    ///     <br />
    ///     This property... <br />
    ///     - does not need to be public! It can be private or protected. <br />
    ///     - type is List&lt;T&gt;, where T is of type <see cref="IDependency" />.
    /// </summary>
    public class InjectAllAttribute : BaseInjectAttribute
    {
    }
}
