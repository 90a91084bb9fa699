namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling
{
    /// <summary>
    ///     A special provider, which binds the results of all the providing methods
    ///     of a given target.
    /// </summary>
    public interface IProvider
    {
        /// <summary>
        ///     Provides the given target. Only the implementation can be given to <see cref="IDependencyLocator" />, everything must be set before-hand.
        /// </summary>
        public void Provide(object target);
    }
}
