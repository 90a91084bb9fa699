// Stand-in for the Unity engine's attributes, which can't be had here: the ones this package's sources
// carry. Only RuntimeInitializeOnLoadMethod is read, by the host that starts the package.
using System;

namespace UnityEngine
{
    public enum RuntimeInitializeLoadType { AfterAssembliesLoaded, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;

        public RuntimeInitializeLoadType loadType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Scripting
{
    /// <summary>
    /// Not sealed: the package's attribute bases derive from it.
    /// </summary>
    public class PreserveAttribute : Attribute
    {
    }
}
