using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mosaic.Feather.Runtime.DependencyInjection.Behaviours
{
    /// <summary>
    ///     Automatically handles <see cref="ProvideAttribute" /> and
    ///     <see cref="ProvideAllAttribute" /> in all <see cref="MonoBehaviour" />'s in this scene.
    ///     <br />
    ///     Automatically handles <see cref="InjectAttribute" />, <see cref="InjectAllAttribute" />,
    ///     <see cref="InjectAnyAttribute" /> in all <see cref="MonoBehaviour" />'s in this scene.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public class SceneDependencyHandler : MonoBehaviour
    {
        /// <summary>
        /// Guards against running scene handling twice, since both Awake and OnEnable attempt it.
        /// </summary>
        private bool _handledDependencies;
        
        /// <summary>
        /// The execution order of -10000 makes this run before ordinary scripts' Awake. Provision
        /// comes before injection so that injections in the scene can see dependencies the scene
        /// provides.
        /// </summary>
        private void Awake()
        {
            if (_handledDependencies)
                return;

            FeatherDI.Handler.ProvideSceneDependencies(this);
            FeatherDI.Handler.InjectSceneDependencies(this);
            _handledDependencies = true;
        }

        /// <summary>
        /// Fallback in case OnEnable fires while the work has not yet been done; the flag makes the
        /// second call a no-op.
        /// </summary>
        private void OnEnable()
        {
            if (_handledDependencies)
                return;
            
            FeatherDI.Handler.ProvideSceneDependencies(this);
            FeatherDI.Handler.InjectSceneDependencies(this);
            _handledDependencies = true;
        }
    }
}
