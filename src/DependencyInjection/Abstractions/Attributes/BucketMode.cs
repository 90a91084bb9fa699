namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes
{
    /// <summary>
    ///     Lets you specify, whether to use default bucket (not separated),
    ///     separated game objects or scenes.
    /// </summary>
    public enum BucketMode
    {
        /// <summary>
        ///     The default bucket, which is not separated by anything.
        /// </summary>
        Default,

        /// <summary>
        ///     Primarily, all the bindings, within the current scene.
        /// </summary>
        Scene,

        /// <summary>
        ///     Primarily, all the bindings within the current user-defined game object.
        /// </summary>
        GameObject
    }
}
