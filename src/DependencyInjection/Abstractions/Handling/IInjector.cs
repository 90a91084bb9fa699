namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Handling
{
    /// <summary>
    ///     A special injector, which automatically sets
    ///     the properties that match one from <see cref="IDependencyLocator" />.
    /// </summary>
    public interface IInjector
    {
        /// <summary>
        ///     Injects the given target.
        ///     <br />
        ///     Automatically retrieves all possible bindings of type <see cref="IDependency"/> or such.
        /// </summary>
        public void Inject(object target);
    }
}
