/*
 * Tests the attribute-driven provision and injection extensions. Provide binds what methods marked
 * Provide or ProvideAll return into the locator's buckets. Inject fills members marked Inject,
 * InjectAny or InjectAll from those buckets, and ProvideAndInject does both on one object. The
 * nested classes carry the attributes in valid and malformed forms. Each test sets up buckets and
 * bindings through FeatherDL, calls one extension, then checks the resolved instances or the text
 * that Capture returned, since malformed members are expected to be skipped and logged rather than
 * thrown.
 */
using System.Collections.Generic;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using Mosaic.Feather.Runtime.DependencyInjection.Extensions;
using Mosaic.Feather.Runtime.DependencyInjection.Factory;
using Mosaic.Feather.Runtime.DependencyLocation;
using Xunit;

namespace Feather.Tests
{
    public class InjectionTests : FeatherTest
    {
        /// <summary>
        /// A valid provider. The first test expects each ProvideAll list item to be bound in the
        /// Scene bucket under its own type: the bow under IWeapon, the shield under IShield and the
        /// gold under Gold.
        /// </summary>
        private class Quartermaster
        {
            [Provide(BucketMode.Default)]
            private IWeapon ProvideWeapon() => new Weapon("sword");

            [Provide("ui")]
            private IShield ProvideShield() => new Shield();

            [ProvideAll(BucketMode.Scene)]
            private List<IDependency> ProvideAll() => new() { new Weapon("bow"), new Shield(), new Gold() };
        }

        /// <summary>
        /// Each method breaks one rule: a null identifier, GameObject mode on a plain object, and a
        /// ProvideAll list typed IWeapon instead of IDependency.
        /// </summary>
        private class BadQuartermaster
        {
            [Provide(null)]
            private IWeapon ProvideToNull() => new Weapon("sword");

            [Provide(BucketMode.GameObject)]
            private IWeapon ProvideToGameObject() => new Weapon("bow");

            [ProvideAll(BucketMode.Default)]
            private List<IWeapon> ProvideWeapons() => new() { new Weapon("axe") };
        }

        /// <summary>
        /// A plain Inject with no argument falls back through buckets, as the game-object test
        /// shows. Here there is no game object, so it takes the default binding.
        /// </summary>
        private class Squire
        {
            [Inject] public IWeapon Smart;
            [Inject(BucketMode.Default)] public IWeapon Default { get; set; }
            [Inject("ui")] public IShield Identified;
            /// <summary>
            /// InjectAny takes a binding from whichever bucket has one. Only the "ui" bucket holds
            /// an IShield here.
            /// </summary>
            [InjectAny] public IShield Any;
            [InjectAll] public List<IWeapon> All;
            public IWeapon Received;

            [Inject]
            private void Receive(IWeapon weapon) => Received = weapon;
        }

        /// <summary>
        /// The fields start as "old" weapons so the test can tell they were left untouched. Receive
        /// is skipped as a whole because its second parameter is not a list, so Received stays
        /// null.
        /// </summary>
        private class BadSquire
        {
            [InjectAll] public IWeapon NotAList = new Weapon("old");
            [Inject(BucketMode.GameObject)] public IWeapon OnGameObject = new Weapon("old");
            public List<IWeapon> Received;

            [InjectAll]
            private void Receive(List<IWeapon> all, IWeapon notAList) => Received = all;
        }

        /// <summary>
        /// Provides and injects the same type, so the injected weapon should be the very instance
        /// bound in the default bucket.
        /// </summary>
        private class Page
        {
            [Provide(BucketMode.Default)]
            private IWeapon ProvideWeapon() => new Weapon("dagger");

            [Inject] public IWeapon Weapon;
        }

        [Fact]
        public void Provide_BindsEachMethodUnderItsReturnTypeAndEachListItemUnderItsOwnInterface()
        {
            // The buckets must exist first: binding into an unknown bucket throws
            // KeyNotFoundException.
            FeatherDL.CreateBucket("ui");
            FeatherDL.CreateBucket(Scene);

            new Quartermaster().Provide();

            Assert.Equal("sword", FeatherDL.Resolve<IWeapon>().FromDefaultBucket().Resolve().Name);
            Assert.IsType<Shield>(FeatherDL.Resolve<IShield>().FromBucket("ui").Resolve());
            Assert.Equal("bow", FeatherDL.Resolve<IWeapon>().FromBucket(Scene).Resolve().Name);
            Assert.IsType<Shield>(FeatherDL.Resolve<IShield>().FromBucket(Scene).Resolve());
            Assert.IsType<Gold>(FeatherDL.Resolve<Gold>().FromBucket(Scene).Resolve());
        }

        [Fact]
        public void Provide_SkipsAndLogsANullIdentifierGameObjectModeAndAListOfAnotherType()
        {
            string log = Capture(() => new BadQuartermaster().Provide());

            // An empty All shows that none of the three methods bound anything, not even the axe
            // from the list.
            Assert.Empty(FeatherDL.Resolve<IWeapon>().All());
            Assert.Contains("method 'ProvideToNull' is not set correctly", log);
            Assert.Contains("method 'ProvideToGameObject' is not set correctly", log);
            Assert.Contains("return type of method 'ProvideWeapons'", log);
        }

        [Fact]
        public void Inject_FillsFieldsPropertiesAndMethods()
        {
            Weapon sword = new("sword"), bow = new("bow");
            var shield = new Shield();
            FeatherDL.CreateBucket("ui");
            FeatherDL.Bind<IWeapon>().To(sword).Bind();
            FeatherDL.Bind<IWeapon>().To(bow).InBucket("ui").Bind();
            FeatherDL.Bind<IShield>().To(shield).InBucket("ui").Bind();
            var squire = new Squire();

            squire.Inject();

            Assert.Same(sword, squire.Smart);
            Assert.Same(sword, squire.Default);
            Assert.Same(shield, squire.Identified);
            Assert.Same(shield, squire.Any);
            // InjectAll gathers bindings across buckets, and the test expects the default bucket's
            // sword before the "ui" bow.
            Assert.Equal(new[] { sword, bow }, squire.All);
            Assert.Same(sword, squire.Received);
        }

        [Fact]
        public void Inject_SmartFallsBackFromTheGameObjectToTheSceneToTheDefaultBucket()
        {
            Weapon own = new("own"), scene = new("scene"), fallback = new("default");
            FeatherDL.CreateBucket(Scene);
            Hero hero = Knight();

            // Each step adds a binding in a narrower bucket and injects again while the wider
            // bindings stay bound, so the field moves from default to scene to the game object's
            // own binding.
            FeatherDL.Bind<IWeapon>().To(fallback).Bind();
            hero.Inject();
            Assert.Same(fallback, hero.Weapon);

            FeatherDL.Bind<IWeapon>().To(scene).InBucket(Scene).Bind();
            hero.Inject();
            Assert.Same(scene, hero.Weapon);

            FeatherDL.Bind<IWeapon>().To(own).InBucket(hero.gameObject).Bind();
            hero.Inject();
            Assert.Same(own, hero.Weapon);
        }

        [Fact]
        public void Inject_SkipsAndLogsInjectAllOnANonListAndGameObjectModeOnAPlainObject()
        {
            FeatherDL.Bind<IWeapon>().To(new Weapon("sword")).Bind();
            var squire = new BadSquire();

            string log = Capture(squire.Inject);

            Assert.Equal("old", squire.NotAList.Name);
            Assert.Equal("old", squire.OnGameObject.Name);
            Assert.Contains("field 'NotAList' which is not a list", log);
            Assert.Contains("field 'OnGameObject' is not set correctly", log);
            Assert.Null(squire.Received);
            Assert.Contains("method 'Receive' which has a parameter that is not a list", log);
        }

        [Fact]
        public void ProvideAndInject_InjectsWhatTheTargetProvides()
        {
            var page = new Page();
            page.ProvideAndInject();
            Assert.Same(FeatherDL.Resolve<IWeapon>().FromDefaultBucket().Resolve(), page.Weapon);

            // Reset drops the dagger bound above; otherwise Instantiate's own provision would hit
            // the ArgumentException that a second bind in the same bucket throws.
            FeatherDL.ResetBuckets();
            Page made = FeatherObjects.Instantiate<Page>();
            Assert.Same(FeatherDL.Resolve<IWeapon>().FromDefaultBucket().Resolve(), made.Weapon);
        }
    }
}
