/*
 * Coordinates providing and injecting over scene behaviours or a single object. The constructor
 * makes one DependencyCache and hands it to both the Provider and the Injector, so each type is
 * reflected once for both. FeatherDI calls ProvideSceneDependencies before InjectSceneDependencies
 * so that bindings exist before they are resolved.
 */
using System.Collections.Generic;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Binding;
using Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Resolution;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mosaic.Feather.Runtime.DependencyInjection.Handling
{
    public class DependencyHandler : IDependencyHandler
    {
        public IDependencyCache Cache { get; }
        public IProvider Provider { get; }
        public IInjector Injector { get; }

        public DependencyHandler(IBinder binder, IResolver resolver)
        {
            this.Cache = new DependencyCache();
            this.Provider = new Provider(binder, this.Cache);
            this.Injector = new Injector(resolver, this.Cache);
        }

        /// <summary>
        /// With a behaviour, only its scene is walked, inactive objects included; without one,
        /// every loaded scene is searched, also including inactive objects. Injection walks the same.
        /// </summary>
        public void ProvideSceneDependencies(MonoBehaviour behaviour = null)
        {
            if (behaviour)
            {
                Scene scene = behaviour.gameObject.scene;
                foreach (var monoBehaviour in GetMonoBehavioursInScene(scene))
                {
                    this.Provider.Provide(monoBehaviour);
                }
                
                return;
            }
            
            // Sorting by instance ID gives a defined order within the call instead of leaving the
            // order unspecified.
            foreach (var monoBehaviour in Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.InstanceID))
            {
                this.Provider.Provide(monoBehaviour);
            }
        }

        public void InjectSceneDependencies(MonoBehaviour behaviour = null)
        {
            // The behaviour only picks which scene is walked; every MonoBehaviour under that
            // scene's roots is injected, not just this one.
            if (behaviour)
            {
                Scene scene = behaviour.gameObject.scene;
                foreach (var monoBehaviour in GetMonoBehavioursInScene(scene))
                {
                    this.Injector.Inject(monoBehaviour);
                }
                
                return;
            }
            
            foreach (var monoBehaviour in Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.InstanceID))
            {
                this.Injector.Inject(monoBehaviour);
            }
        }
        
        /// <summary>
        /// Provides from the target before injecting into it, so dependencies the target itself
        /// provides can be resolved by its own injected members.
        /// </summary>
        public void ProvideAndInject(object target)
        {
            this.Provider.Provide(target);
            this.Injector.Inject(target);
        }

        /// <summary>
        /// Lazily yields each MonoBehaviour under every root of the scene. GetComponentsInChildren
        /// includes the root's own components, and includeInactive defaults to true so disabled
        /// objects are covered too.
        /// </summary>
        private IEnumerable<MonoBehaviour> GetMonoBehavioursInScene(Scene scene, bool includeInactive = true)
        {
            GameObject[] rootObjects = scene.GetRootGameObjects();
            foreach (var root in rootObjects)
            {
                foreach (var monoBehaviour in root.GetComponentsInChildren<MonoBehaviour>(includeInactive))
                {
                    yield return monoBehaviour;
                }
            }
        }
    }
}
