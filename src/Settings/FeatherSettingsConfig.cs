/*
 * Serialized asset holding what FeatherSettings copies at startup: bucket identifiers, the
 * scene-load flag and the log settings.
 */
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine;

namespace Mosaic.Feather.Runtime.Settings
{
    [CreateAssetMenu(menuName = "Mosaic/Feather/Settings", fileName = "FeatherSettingsConfig", order = 0)]
    public class FeatherSettingsConfig :  ScriptableObject, IHasLogLevelAndImportance
    {
        [Header("Dependency Location")]
        [SerializeField] private string defaultBucketIdentifier = "default";
        /// <summary>
        /// Each entry becomes its own bucket at startup, so entries must differ from each other and
        /// from the default identifier, because CreateBucket rejects duplicates.
        /// </summary>
        [SerializeField] private string[] otherBuckets;

        [Header("Dependency Injection")]
        [SerializeField] private bool autoHandleDependenciesOnSceneLoad;
        
        [Header("Logs")]
        [SerializeField] private LogLevel logLevel;
        [SerializeField] private LogImportance logImportance;

        
        public string DefaultBucketIdentifier => defaultBucketIdentifier;
        public string[] OtherBuckets => otherBuckets;
        public bool AutoHandleDependenciesOnSceneLoad => autoHandleDependenciesOnSceneLoad;

        public LogLevel LogLevel => logLevel;

        public LogImportance LogImportance => logImportance;
    }
}
