/*
 * Sets up the global dependency handler before the first scene loads, then provides and injects
 * dependencies whenever a scene loads. Initialize builds Handler from the binder and resolver of
 * FeatherDL's dependency locator. Calling Initialize also triggers the static constructor, which
 * hooks OnSceneLoaded to SceneManager.sceneLoaded. Automatic handling on scene load is skipped
 * when the setting is off or a SceneDependencyHandler object is found.
 */
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling;
using Mosaic.Feather.Runtime.DependencyInjection.Behaviours;
using Mosaic.Feather.Runtime.DependencyInjection.Handling;
using Mosaic.Feather.Runtime.DependencyLocation;
using Mosaic.Feather.Runtime.Logs;
using Mosaic.Feather.Runtime.Settings;
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mosaic.Feather.Runtime.DependencyInjection
{
    [DefaultExecutionOrder(-10000)]
    public static class FeatherDI
    {
        public static IDependencyHandler Handler { get; private set; }

        static FeatherDI()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            if (!FeatherSettings.AutoHandleDependenciesOnSceneLoad)
            {
                return;
            }
            
            SceneDependencyHandler handler = Object.FindAnyObjectByType<SceneDependencyHandler>();
            if (handler)
            {
                return;
            }
            
            // Providing runs over every behaviour before any injection, so dependencies bound
            // through the provider exist before any member resolves them.
            Handler.ProvideSceneDependencies();
            Handler.InjectSceneDependencies();
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            Handler = new DependencyHandler(FeatherDL.DependencyLocator.Binder, FeatherDL.DependencyLocator.Resolver);

            FeatherLogs.LogInfo("[Feather] FeatherDI initialized.", LogImportance.Informative);
        }
    }
}
