/*
 * Tests the package against the engine model: start-up output and buckets, copies made through
 * FeatherObjects.Instantiate, the scene handler, provision and injection on sceneLoaded, the
 * lifetime of bucket creators, and logging. Each test gets reset buckets and a fresh active scene
 * from FeatherTest, builds objects with AddComponent, which sends Awake and OnEnable at once, and
 * checks the result by resolving from buckets or by reading fields. Objects placed in other scenes
 * must be destroyed by the test, because Dispose only clears the test's own scene.
 */
using System;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.DependencyInjection;
using Mosaic.Feather.Runtime.DependencyInjection.Behaviours;
using Mosaic.Feather.Runtime.DependencyInjection.Factory;
using Mosaic.Feather.Runtime.DependencyLocation;
using Mosaic.Feather.Runtime.Helpers;
using Mosaic.Feather.Runtime.Logs;
using Mosaic.Feather.Runtime.Settings;
using Mosaic.Logs.Runtime.Abstractions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Feather.Tests
{
    public class EngineTests : FeatherTest
    {
        [Fact]
        public void StartUp_CreatesTheConfiguredBucketsAndTheHandler()
        {
            // StartupLog is captured once for the whole run, so this check holds no matter which
            // test runs first.
            Assert.Contains("[Feather] FeatherDI initialized.", StartupLog);
            Assert.NotNull(FeatherDI.Handler);
            Assert.Equal("default", FeatherSettings.DefaultBucketIdentifier);
            // Assert.Equal compares the keys in order, so "default" must come first and the other
            // configured buckets must follow in their configured order, even after the reset in
            // FeatherTest's constructor.
            Assert.Equal(new object[] { "default" }.Concat(FeatherSettings.OtherBuckets), Buckets.Keys);
        }

        [Fact]
        public void Instantiate_ProvidesAndInjectsEveryBehaviourOfTheCopyAndItsChildren()
        {
            // The child has no bucket creator of its own, so its Hero must get this weapon from
            // the default bucket.
            var fallback = new Weapon("default");
            FeatherDL.Bind<IWeapon>().To(fallback).Bind();
            var knight = new GameObject("Knight");
            knight.AddComponent<GameObjectBucketCreator>();
            knight.AddComponent<Armoury>();
            var hero = knight.AddComponent<Hero>();
            var child = new GameObject("Child");
            child.transform.SetParent(knight.transform);
            child.AddComponent<Hero>();
            Transform parent = new GameObject("Parent").transform;
            // Other is not made active, so only the overload that takes a scene puts its copy
            // there.
            Scene other = SceneManager.CreateScene("Other");

            // Seven overloads, one copy each; the Hero overload returns the copied Hero, so its
            // GameObject is taken.
            GameObject[] copies =
            {
                FeatherObjects.Instantiate(knight),
                FeatherObjects.Instantiate(knight, parent),
                FeatherObjects.Instantiate(knight, parent, true),
                FeatherObjects.Instantiate(knight, new Vector3(1, 2, 3), new Quaternion()),
                FeatherObjects.Instantiate(knight, new Vector3(1, 2, 3), new Quaternion(), parent),
                FeatherObjects.Instantiate(hero).gameObject,
                FeatherObjects.Instantiate(knight, other),
            };

            foreach (GameObject copy in copies)
            {
                // The object's own components are listed before its children's, so heroes[0] is
                // the copy's Hero and heroes[1] is the child's.
                Hero[] heroes = copy.GetComponentsInChildren<Hero>(true);
                // Each copy's Hero must hold the weapon resolved from that copy's own bucket, not
                // the original's.
                Assert.Same(FeatherDL.Resolve<IWeapon>().FromBucket(copy).Resolve(), heroes[0].Weapon);
                Assert.Same(fallback, heroes[1].Weapon);
            }

            Assert.Equal(other, copies[^1].scene);
            // The copy lives in Other, which Dispose doesn't reach.
            Object.Destroy(copies[^1]);
        }
    
        [Fact]
        public void SceneDependencyHandler_ProvidesThenInjectsItsSceneOnce()
        {
            Hero hero = Knight();
            // Provided is static and AddComponent has already run, so it is zeroed here to count
            // only the handler's provisions.
            Armoury.Provided = 0;

            new GameObject("Dependencies").AddComponent<SceneDependencyHandler>();

            Assert.Same(FeatherDL.Resolve<IWeapon>().FromBucket(hero.gameObject).Resolve(), hero.Weapon);
            // One call means the Armoury was provided for once, although Hero comes before it on
            // the Knight.
            Assert.Equal(1, Armoury.Provided);
        }

        [Fact]
        public void AutoHandling_ProvidesThenInjectsOnSceneLoad()
        {
            Hero hero = Knight();
            // The setting is global; the finally turns it back off so later tests see it off.
            FeatherSettings.AutoHandleDependenciesOnSceneLoad = true;
            try
            {
                SceneManager.sceneLoaded(Scene, LoadSceneMode.Single);
            }
            finally
            {
                FeatherSettings.AutoHandleDependenciesOnSceneLoad = false;
            }

            Assert.Same(FeatherDL.Resolve<IWeapon>().FromBucket(hero.gameObject).Resolve(), hero.Weapon);
        }

        [Fact]
        public void AutoHandling_DoesNothingWhenOffOrWhenAHandlerIsLoadedInAnyScene()
        {
            Hero hero = Knight();
            // With the setting still off, this sceneLoaded must not inject.
            SceneManager.sceneLoaded(Scene, LoadSceneMode.Single);

            // Switching the active scene makes the new handler a root of Other rather than Scene.
            SceneManager.SetActiveScene(SceneManager.CreateScene("Other"));
            var handler = new GameObject("Dependencies");
            handler.AddComponent<SceneDependencyHandler>();
            SceneManager.SetActiveScene(Scene);
            FeatherSettings.AutoHandleDependenciesOnSceneLoad = true;
            try
            {
                SceneManager.sceneLoaded(Scene, LoadSceneMode.Single);
            }
            finally
            {
                FeatherSettings.AutoHandleDependenciesOnSceneLoad = false;
                // The handler is in Other, so Dispose wouldn't destroy it.
                Object.Destroy(handler);
            }

            Assert.Empty(FeatherDL.Resolve<IWeapon>().All());
            Assert.Null(hero.Weapon);
        }

        [Fact]
        public void BucketCreators_CreateTheirBucketOnAwakeAndDisposeItOnDestroy()
        {
            var holder = new GameObject("Holder");
            holder.AddComponent<GameObjectBucketCreator>();
            holder.AddComponent<SceneBucketCreator>();
            // The engine sets the serialized identifier before it sends Awake.
            var strings = new StringBucketCreator();
            typeof(StringBucketCreator).GetField("identifier", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(strings, "ui");
            Send(strings, "Awake");
            // Expected keys: the default bucket, the holder as a GameObject key, the test's Scene,
            // and "ui".
            Assert.True(Buckets.Keys.ToHashSet().SetEquals(new object[] { "default", holder, Scene, "ui" }));

            // With Scene no longer active, the check below shows its bucket still goes when the
            // holder is destroyed.
            SceneManager.SetActiveScene(SceneManager.CreateScene("Other"));
            Object.Destroy(holder);
            Send(strings, "OnDestroy");
            Assert.Equal(new object[] { "default" }, Buckets.Keys);
        }

        [Fact]
        public void FeatherLogs_WriteThroughTheLogger()
        {
            string log = Capture(() =>
            {
                FeatherLogs.LogInfo("info {0}", LogImportance.Regular, 1);
                FeatherLogs.LogWarning("warning", LogImportance.Low);
                FeatherLogs.LogError("error");
                FeatherLogs.LogException(new InvalidOperationException("broken"), new GameObject("Holder"));
            });

            // "info {0}" with argument 1 becomes "info 1"; the overload that takes an object puts
            // its name, "Holder", before the exception text.
            Assert.Equal(new[] { "[Info] info 1", "[Warning] warning", "[Error] error", "[Error] Holder: System.InvalidOperationException: broken" },
                log.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Only non-public methods are looked up, and the ! makes a missing one throw rather than
        /// pass silently.
        /// </summary>
        private static void Send(object component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(component, null);
    }
}
