using Mosaic.Feather.Runtime.DependencyLocation;
using Mosaic.Feather.Runtime.Settings;
using UnityEngine;

namespace Mosaic.Feather.Runtime.Helpers
{
    /// <summary>
    /// Runs early so scene scripts can bind into the scene bucket during their own Awake.
    /// </summary>
    [DefaultExecutionOrder(-11000)]
    public class SceneBucketCreator : MonoBehaviour
    {
        private object _sceneBucketIdentifier;
    
        private void Awake()
        { 
            // Keys on whichever scene is active at Awake, which may differ from this component's
            // own scene under additive loading.
            _sceneBucketIdentifier = FeatherSettings.ActiveSceneBucketIdentifier;
            FeatherDL.CreateBucket(_sceneBucketIdentifier);
        }

        private void OnDestroy()
        {
            // Disposes the bucket Awake created, even if the active scene has changed since.
            FeatherDL.DisposeBucket(_sceneBucketIdentifier);
        }
    }
}
