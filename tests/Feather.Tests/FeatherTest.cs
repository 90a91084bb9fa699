/*
 * Starts the package once per test run by invoking its RuntimeInitializeOnLoadMethod methods, and
 * then gives each test reset buckets and a new scene that is made active. Dispose destroys that
 * scene's roots after each test. The assembly attribute runs tests one at a time, because buckets,
 * settings and Armoury.Provided are shared static state. The file also holds the dependency types
 * and behaviours the tests build objects from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using Mosaic.Feather.Runtime.DependencyLocation;
using Mosaic.Feather.Runtime.Helpers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The package keeps global static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Feather.Tests
{
    /// <summary>
    /// Starts the package once as the engine does, then gives each test reset buckets and a scene of
    /// its own, whose objects are destroyed after it.
    /// </summary>
    public abstract class FeatherTest : IDisposable
    {
        /// <summary>
        /// Console output written while the initializers run, checked by the start-up test.
        /// </summary>
        protected static readonly string StartupLog;

        static FeatherTest()
        {
            StartupLog = Capture(() =>
            {
                // Ordering by loadType runs the AfterAssembliesLoaded methods, enum value 0,
                // before the BeforeSceneLoad ones.
                foreach (MethodInfo method in typeof(FeatherDL).Assembly.GetTypes()
                             .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                             .Where(method => method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                             .OrderBy(method => method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType))
                    method.Invoke(null, null);
            });
        }

        protected readonly Scene Scene;

        protected FeatherTest()
        {
            // The reset must leave the default and other configured buckets in place, which the
            // start-up test asserts.
            FeatherDL.ResetBuckets();
            // Scenes are never unloaded, so FindObjectsByType still walks earlier tests' scenes,
            // but Destroy has detached their roots, leaving them empty.
            Scene = SceneManager.CreateScene(GetType().Name);
            SceneManager.SetActiveScene(Scene);
        }

        public void Dispose()
        {
            // Only this test's scene is cleared, so objects a test puts in other scenes must be
            // destroyed by the test.
            foreach (GameObject root in Scene.GetRootGameObjects())
                Object.Destroy(root);
        }

        /// <summary>
        /// The dictionary's keys are strings, GameObjects or Scenes, depending on which creator
        /// made each bucket.
        /// </summary>
        protected static Dictionary<object, Mosaic.Feather.Runtime.DependencyLocation.Abstractions.Buckets.IDependencyBucket> Buckets =>
            FeatherDL.DependencyLocator.BucketManager.Buckets;

        protected static string Capture(Action action)
        {
            // Console.Out is restored in the finally even if the action throws, so later output
            // isn't lost.
            TextWriter previous = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }

            return writer.ToString();
        }

        /// <summary>
        /// A "Knight" GameObject with its own bucket, a Hero and then an Armoury.
        /// </summary>
        protected static Hero Knight()
        {
            // Hero is added before Armoury, so injection can't rely on the provider running first
            // in component order.
            var gameObject = new GameObject("Knight");
            gameObject.AddComponent<GameObjectBucketCreator>();
            var hero = gameObject.AddComponent<Hero>();
            gameObject.AddComponent<Armoury>();
            return hero;
        }
    }

    public class Rack
    {
    }

    public interface IWeapon : IDependency
    {
        string Name { get; }
    }

    public interface IShield : IDependency
    {
    }

    public class Weapon : IWeapon
    {
        public Weapon(string name) => Name = name;
        public string Name { get; }
    }

    public interface IStackable
    {
    }

    public class Shield : IStackable, IShield
    {
    }

    public class Gold : IDependency
    {
    }

    public class Armoury : MonoBehaviour
    {
        /// <summary>
        /// Counts ProvideWeapon calls across every Armoury; tests zero it before counting.
        /// </summary>
        public static int Provided;

        [Provide(BucketMode.GameObject)]
        private IWeapon ProvideWeapon()
        {
            Provided++;
            // A copy's name carries "(Clone)", so each copy's weapon differs from the original's.
            return new Weapon(gameObject.name);
        }
    }

    public class Hero : MonoBehaviour
    {
        /// <summary>
        /// Public, so tests read the injected value directly.
        /// </summary>
        [Inject] public IWeapon Weapon;
    }
}
