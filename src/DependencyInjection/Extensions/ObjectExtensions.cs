using Mosaic.Feather.Runtime.Abstractions.Dependency;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyInjection.Extensions
{
    /// <summary>
    /// Shorthand extensions that forward to the global FeatherDI handler.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        ///     Uses <see cref="IInjector" /> to inject the given target.
        /// </summary>
        public static void Inject(this object target)
        {
            FeatherDI.Handler.Injector.Inject(target);
        }

        /// <summary>
        ///     Uses <see cref="IProvider" /> to provide the given target.
        /// </summary>
        public static void Provide(this object target)
        {
            FeatherDI.Handler.Provider.Provide(target);
        }

        /// <summary>
        ///     Uses <see cref="IProvider" /> to provide the given target and
        ///     uses <see cref="IInjector"/> to inject the given target.
        /// </summary>
        public static void ProvideAndInject(this object target)
        {
            // Goes through the handler rather than calling Provide then Inject, so the handler's
            // own order applies.
            FeatherDI.Handler.ProvideAndInject(target);
        }
    }
}
