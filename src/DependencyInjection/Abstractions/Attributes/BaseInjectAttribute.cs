using System;
using UnityEngine.Scripting;

namespace Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes
{
    /// <summary>
    ///     A base inject attribute, which enables using objects
    ///     for injection into <see cref="UnityEngine.MonoBehaviour"/>'s.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public abstract class BaseInjectAttribute : PreserveAttribute
    {
        /// <summary>
        /// Derives from PreserveAttribute so that Unity code stripping keeps marked members that
        /// are reached only by reflection.
        /// </summary>
        protected BaseInjectAttribute() { }
    }
}
