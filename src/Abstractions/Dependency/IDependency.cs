namespace Mosaic.Feather.Runtime.Abstractions.Dependency
{
    /// <summary>
    ///     Marks an implementation as bindable: every implementation that is bound,
    ///     provided or injected carries it.
    /// </summary>
    public interface IDependency
    {
    }
}
