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
    
        private void Awake()
        { 
            // Keys on whichever scene is active at Awake, which may differ from this component's
            // own scene under additive loading.
            FeatherDL.CreateBucket(FeatherSettings.ActiveSceneBucketIdentifier);
        }

        private void OnDestroy()
        {
            // Recomputes the active scene at destroy; if it changed since Awake, a different
            // bucket is disposed or the lookup throws.
            FeatherDL.DisposeBucket(FeatherSettings.ActiveSceneBucketIdentifier);
        }
    }
}
