/*
 * Loads the settings asset from Resources once, in the static constructor, and exposes its values.
 * Scene bucket keys are Scene values boxed to object.
 */
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine.SceneManagement;

namespace Mosaic.Feather.Runtime.Settings
{
    public static class FeatherSettings
    {
        public static string DefaultBucketIdentifier { get; }
        public static string[] OtherBuckets { get; }

        public static bool AutoHandleDependenciesOnSceneLoad { get; set; }
        public static object ActiveSceneBucketIdentifier => SceneManager.GetActiveScene();


        public static LogLevel LogLevel { get; set; }
        public static LogImportance LogImportance { get; set; }


        static FeatherSettings()
        {
            // If the asset is not found, Load returns null, and the reads that follow throw on
            // first access to FeatherSettings.
            FeatherSettingsConfig config = UnityEngine.Resources.Load<FeatherSettingsConfig>("Mosaic/Feather/FeatherSettingsConfig");
            DefaultBucketIdentifier = config.DefaultBucketIdentifier;
            OtherBuckets = config.OtherBuckets;
            AutoHandleDependenciesOnSceneLoad = config.AutoHandleDependenciesOnSceneLoad;
            LogLevel = config.LogLevel;
            LogImportance = config.LogImportance;
        }

        /// <summary>
        /// A MonoBehaviour target yields the scene its GameObject belongs to; anything else,
        /// including null, yields the active scene.
        /// </summary>
        public static object GetSceneBucketIdentifier(object target = null)
        {
            if (target is UnityEngine.MonoBehaviour monoBehaviour)
                return monoBehaviour.gameObject.scene;

            return ActiveSceneBucketIdentifier;
        }
    }
}
