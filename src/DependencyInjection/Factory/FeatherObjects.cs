using Mosaic.Feather.Runtime.Abstractions.Dependency;
using PurrNet;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mosaic.Feather.Runtime.DependencyInjection.Factory
{
    /// <summary>
    ///     Unity have some weird behaviour with Instantiating Prefabs or other GameObjects.
    ///     Providing these often leads to bugs.
    ///     Therefore, use the following methods to instantiate any object using <see cref="FeatherDI" />
    /// </summary>
    public static class FeatherObjects
    {
        /// <summary>
        /// A GameObject handles every MonoBehaviour on it and its children, inactive ones included.
        /// A MonoBehaviour is redirected to its whole GameObject, so sibling components are handled
        /// too.
        /// </summary>
        private static void ProvideAndInjectAllComponents(UnityEngine.Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (MonoBehaviour monoBehaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    FeatherDI.Handler.ProvideAndInject(monoBehaviour);
                }

                return;
            }

            if (target is MonoBehaviour behaviour)
            {
                ProvideAndInjectAllComponents(behaviour.gameObject);
                return;
            }

            // In the very small chance - enough to make me paranoid as shit.
            FeatherDI.Handler.ProvideAndInject(target);
        }

        /// <inheritdoc cref="UnityProxy.Instantiate{T}(T)" />
        public static T Instantiate<T>(T original) where T : UnityEngine.Object
        {
            // Provision and injection run after Unity has instantiated the copy, so Awake and
            // OnEnable on the copy have already run before injected members are set.
            T instance = UnityProxy.Instantiate(original);
            ProvideAndInjectAllComponents(instance);
            return instance;
        }

        /// <inheritdoc cref="UnityProxy.Instantiate{T}(T,Transform)" />
        public static T Instantiate<T>(T original, Transform parent) where T : UnityEngine.Object
        {
            T instance = UnityProxy.Instantiate(original, parent);
            ProvideAndInjectAllComponents(instance);
            return instance;
        }

        /// <inheritdoc cref="UnityProxy.Instantiate{T}(T,Transform,bool)" />
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : UnityEngine.Object
        {
            T instance = UnityProxy.Instantiate(original, parent, worldPositionStays);
            ProvideAndInjectAllComponents(instance);
            return instance;
        }

        /// <inheritdoc cref="UnityProxy.Instantiate{T}(T,Vector3,Quaternion)" />
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            T instance = UnityProxy.Instantiate(original, position, rotation);
            ProvideAndInjectAllComponents(instance);
            return instance;
        }

        /// <inheritdoc cref="UnityProxy.Instantiate{T}(T,Vector3,Quaternion,Transform)" />
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : UnityEngine.Object
        {
            T instance = UnityProxy.Instantiate(original, position, rotation, parent);
            ProvideAndInjectAllComponents(instance);
            return instance;
        }

        /// <inheritdoc cref="UnityProxy.Instantiate(Object,Scene)" />
        public static T Instantiate<T>(T original, Scene scene) where T : UnityEngine.Object
        {
            // This Unity overload returns a plain Object, hence the cast back to T.
            UnityEngine.Object instance = UnityProxy.Instantiate(original, scene);
            ProvideAndInjectAllComponents(instance);
            return (T)instance;
        }
        
        /// <summary>
        /// Tries to instantiate a target type. If successful, the target will be
        /// provided and injected.
        /// </summary>
        public static T Instantiate<T>() where T : new()
        {
            // Only types with a public parameterless constructor qualify; the new instance is
            // provided and injected before being returned.
            T instance = new T();
            FeatherDI.Handler.ProvideAndInject(instance);
            return instance;
        }
    }
}
