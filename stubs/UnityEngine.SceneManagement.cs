// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement), which can't be had here: only
// the members this package and its example call. The host that builds a scene raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Two Scenes are equal when they are the same scene, so a boxed Scene works as a key.
    /// </summary>
    public struct Scene
    {
        internal readonly List<GameObject> roots;

        internal Scene(string name)
        {
            this.name = name;
            roots = new List<GameObject>();
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects() => roots.ToArray();

        public override bool Equals(object obj) => obj is Scene scene && scene.roots == roots;
        public override int GetHashCode() => roots.GetHashCode();
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loadedScenes = new();
        private static Scene _activeScene = CreateScene("Untitled");

        /// <summary>
        /// Raised by the host once it has built a scene.
        /// </summary>
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene CreateScene(string sceneName)
        {
            var scene = new Scene(sceneName);
            loadedScenes.Add(scene);
            return scene;
        }

        public static void SetActiveScene(Scene scene) => _activeScene = scene;

        public static Scene GetActiveScene() => _activeScene;
    }
}
