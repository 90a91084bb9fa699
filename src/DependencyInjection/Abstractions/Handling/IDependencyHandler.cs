using Mosaic.Feather.Runtime.DependencyLocation.Abstractions;
using UnityEngine;

namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling
{
    /// <summary>
    ///     Handles handling the objects with <see cref="IDependencyLocator" />.
    /// </summary>
    public interface IDependencyHandler
    {
        /// <summary>
        ///     A cache from which you can get dependency fields and properties,
        ///     allows for performance and optimization.
        /// </summary>
        public IDependencyCache Cache { get; }
        
        /// <summary>
        ///     Used for providing.
        /// </summary>
        public IProvider Provider { get; }

        /// <summary>
        ///     Used for injecting.
        /// </summary>
        public IInjector Injector { get; }

        /// <summary>
        ///     Provides all the providing methods in all the <see cref="MonoBehaviour" />'s in this scene.
        /// </summary>
        public void ProvideSceneDependencies(MonoBehaviour behaviour = null);

        /// <summary>
        ///     Injects all the injectable members in all the <see cref="MonoBehaviour" />'s in this scene.
        /// </summary>
        public void InjectSceneDependencies(MonoBehaviour behaviour = null);

        /// <summary>
        ///     Provides and injects the object.
        /// </summary>
        public void ProvideAndInject(object target);
    }
}
