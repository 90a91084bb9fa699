// Stand-in for PurrNet's UnityProxy (a networking package that can't be had here): each Instantiate
// hands on to the engine stand-in's Object.Instantiate.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PurrNet
{
    public static class UnityProxy
    {
        public static T Instantiate<T>(T original) where T : Object => Object.Instantiate(original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Object.Instantiate(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Object.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Object.Instantiate(original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Object.Instantiate(original, position, rotation, parent);
        public static Object Instantiate(Object original, Scene scene) => Object.Instantiate(original, scene);
    }
}
