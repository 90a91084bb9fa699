using System;
using UnityEngine.Scripting;

namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes
{
    /// <summary>
    ///     A base provide attribute, which enables using sources
    ///     from which <see cref="BaseInjectAttribute"/>'s can be injected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public abstract class BaseProvideAttribute : PreserveAttribute
    {
        /// <summary>
        /// Also a PreserveAttribute, so provide methods are not stripped even though nothing calls
        /// them directly.
        /// </summary>
        protected BaseProvideAttribute() { }
    }
}
