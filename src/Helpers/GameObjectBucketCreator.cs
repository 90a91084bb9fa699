/*
 * Creates a bucket keyed by this GameObject early in Awake order, given the low execution order,
 * and disposes it with its bindings on destroy.
 */
using Mosaic.Feather.Runtime.DependencyLocation;
using UnityEngine;

namespace Mosaic.Feather.Runtime.Helpers
{
    [DefaultExecutionOrder(-11000)]
    public class GameObjectBucketCreator : MonoBehaviour
    {
    
        private void Awake()
        { 
            FeatherDL.CreateBucket(gameObject);
        }

        private void OnDestroy()
        {
            FeatherDL.DisposeBucket(gameObject);
        }
    }
}
