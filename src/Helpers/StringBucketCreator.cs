/*
 * Creates a bucket named by the serialized string early in Awake order and disposes it on destroy;
 * a second instance with the same string makes CreateBucket throw.
 */
using Mosaic.Feather.Runtime.DependencyLocation;
using UnityEngine;

namespace Mosaic.Feather.Runtime.Helpers
{
    [DefaultExecutionOrder(-11000)]
    public class StringBucketCreator : MonoBehaviour
    {
        [SerializeField] private string identifier;
        private void Awake()
        { 
            FeatherDL.CreateBucket(identifier);
        }

        private void OnDestroy()
        {
            FeatherDL.DisposeBucket(identifier);
        }
    }
}
