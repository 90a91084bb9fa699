// Stand-in for the Unity engine's object model (UnityEngine), which can't be had here. It is not the
// engine: it holds only the members this package and its example call, so their code can run as plain
// .NET. Inactive objects are not modelled: every object counts as active.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum FindObjectsInactive { Exclude, Include }
    public enum FindObjectsSortMode { None, InstanceID }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public class Object
    {
        private bool _destroyed;

        public string name { get; set; }

        /// <summary>
        /// False for null and for a destroyed object, as the engine's own check is.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null && !obj._destroyed;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, SceneManager.GetActiveScene());
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, SceneManager.GetActiveScene());
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Copy(original, parent, SceneManager.GetActiveScene());
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Scene scene) => Copy(original, null, scene);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Copy(original, parent, SceneManager.GetActiveScene());
            Transform transform = copy is GameObject gameObject ? gameObject.transform : ((Component)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Copies a GameObject, or a component's GameObject, with its children, then sends Awake and
        /// OnEnable to the copied components and returns the copy of what it was given.
        /// </summary>
        private static T Copy<T>(T original, Transform parent, Scene scene) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copied = new List<Component>();
            GameObject copy = CopyHierarchy(source, scene, copied);
            copy.name += "(Clone)";
            if (parent is not null)
                copy.transform.SetParent(parent);

            foreach (Component component in copied)
                GameObject.Wake(component);

            if (original is GameObject)
                return (T)(Object)copy;

            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        private static GameObject CopyHierarchy(GameObject source, Scene scene, List<Component> copied)
        {
            var copy = new GameObject(source.name, scene);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components)
            {
                // A member-wise copy, re-pointed at the copied GameObject.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copied.Add(clone);
            }

            foreach (Transform child in source.transform.children.ToArray())
                CopyHierarchy(child.gameObject, scene, copied).transform.SetParent(copy.transform);

            return copy;
        }

        /// <summary>
        /// Sends OnDestroy to the components of a GameObject and its children and takes it out of its
        /// scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                DestroyHierarchy(gameObject);
                gameObject.transform.Detach();
            }

            obj._destroyed = true;
        }

        private static void DestroyHierarchy(GameObject gameObject)
        {
            foreach (Component component in gameObject.components)
            {
                GameObject.Send(component, "OnDestroy");
                component._destroyed = true;
            }

            foreach (Transform child in gameObject.transform.children)
                DestroyHierarchy(child.gameObject);

            gameObject._destroyed = true;
        }

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            FindObjectsByType<T>(FindObjectsInactive.Exclude, sortMode);

        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            SceneManager.loadedScenes.SelectMany(scene => scene.GetRootGameObjects())
                .SelectMany(root => root.GetComponentsInChildren<T>(true)).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        public Transform parent { get; private set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        public void SetParent(Transform parent)
        {
            Scene scene = gameObject.scene;
            Detach();
            gameObject.rootScene = scene;
            this.parent = parent;
            if (parent is null)
                scene.roots.Add(gameObject);
            else
                parent.children.Add(this);
        }

        internal void Detach()
        {
            if (parent is null)
                gameObject.scene.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal Scene rootScene;

        public Transform transform { get; }

        /// <summary>
        /// A child belongs to its root's scene.
        /// </summary>
        public Scene scene => transform.parent is null ? rootScene : transform.parent.gameObject.scene;

        /// <summary>
        /// Becomes a root of the active scene.
        /// </summary>
        public GameObject(string name) : this(name, SceneManager.GetActiveScene())
        {
        }

        internal GameObject(string name, Scene scene)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            rootScene = scene;
            scene.roots.Add(this);
        }

        /// <summary>
        /// Creates the component and sends it Awake, then OnEnable, as the engine does at run time.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            Wake(component);
            return component;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();

        internal static void Wake(Component component)
        {
            Send(component, "Awake");
            Send(component, "OnEnable");
        }

        /// <summary>
        /// Calls the component's own message method of that name, private ones included, if it has one.
        /// </summary>
        internal static void Send(Component component, string message)
        {
            component.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(component, null);
        }
    }
}
