/*
 * Tests the bucket lifecycle and the fluent bind, unbind and resolve API of FeatherDL, reading the
 * fixture's Buckets map directly to check results. A bucket can be keyed by any object, such as a
 * string, a Type, Scene or a GameObject, and "default" is the only bucket left after a reset. Each
 * bucket holds at most one implementation per bound type. Any and All search across buckets, while
 * FromBucket targets one. The failure cases fix which exception each misuse throws.
 * BindSwordBowAndAxe spreads one IWeapon over three buckets for the binding, unbinding and
 * resolving tests.
 */
using System;
using System.Collections.Generic;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyLocation;
using UnityEngine;
using Xunit;

namespace Feather.Tests
{
    public class LocationTests : FeatherTest
    {
        /// <summary>
        /// A bare IDependency, so bucket tests need no other test type.
        /// </summary>
        private class Banner : IDependency
        {
        }

        [Fact]
        public void Buckets_AreCreatedClearedDisposedAndResetWithAnyIdentifier()
        {
            object[] identifiers = { "ui", typeof(Rack), Scene, new GameObject("Holder") };
            foreach (object identifier in identifiers)
            {
                FeatherDL.CreateBucket(identifier);
                FeatherDL.Bind<Banner>().To(new Banner()).InBucket(identifier).Bind();
                // Clearing empties the bucket's dependencies but keeps the bucket, which is why
                // indexing Buckets below still works.
                FeatherDL.ClearBucket(identifier);
                Assert.Empty(Buckets[identifier].Dependencies);
            }

            var banner = new Banner();
            FeatherDL.Bind<Banner>().To(banner).Bind();
            // Any finds the default binding even though the four cleared buckets still exist.
            Assert.Same(banner, FeatherDL.Resolve<Banner>().Any());

            FeatherDL.DisposeBucket("ui");
            Assert.False(Buckets.ContainsKey("ui"));

            FeatherDL.ResetBuckets();
            // After a reset only "default" remains: the Type, Scene and GameObject buckets are
            // gone, and "ui" was already disposed.
            Assert.Equal(new object[] { "default" }, Buckets.Keys);
        }

        [Fact]
        public void Buckets_RefuseADuplicateOrAnUnknownIdentifier()
        {
            FeatherDL.CreateBucket("ui");

            Assert.Throws<ArgumentException>(() => FeatherDL.CreateBucket("ui"));
            // "default" always exists, so creating it again counts as a duplicate.
            Assert.Throws<ArgumentException>(() => FeatherDL.CreateBucket("default"));
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.ClearBucket("unknown"));
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.DisposeBucket("unknown"));
        }

        [Fact]
        public void DisposeBucket_DropsItsTypesFromAnyAndAll()
        {
            var sword = new Weapon("sword");
            FeatherDL.CreateBucket("ui");
            FeatherDL.Bind<IShield>().To(new Shield()).InBucket("ui").Bind();
            FeatherDL.Bind<IWeapon>().To(new Weapon("bow")).InBucket("ui").Bind();
            FeatherDL.Bind<IWeapon>().To(sword).Bind();

            // Disposing must also drop the bucket from the per-type lookup behind Any and All, so
            // only the sword is left and IShield, bound only in "ui", resolves to nothing.
            FeatherDL.DisposeBucket("ui");

            Assert.Same(sword, FeatherDL.Resolve<IWeapon>().Any());
            Assert.Same(sword, Assert.Single(FeatherDL.Resolve<IWeapon>().All()));
            Assert.Empty(FeatherDL.Resolve<IShield>().All());
        }

        [Fact]
        public void Bind_PutsTheImplementationInTheDefaultATypeOrAnIdentifiedBucket()
        {
            Weapon[] weapons = BindSwordBowAndAxe();

            // Dependencies is keyed by the bound interface, not by the Weapon implementation type.
            Assert.Same(weapons[0], Buckets["default"].Dependencies[typeof(IWeapon)]);
            Assert.Same(weapons[1], Buckets[typeof(Rack)].Dependencies[typeof(IWeapon)]);
            Assert.Same(weapons[2], Buckets["ui"].Dependencies[typeof(IWeapon)]);
        }

        [Fact]
        public void Bind_RefusesASecondBindAnUnknownBucketAndNull()
        {
            FeatherDL.Bind<IWeapon>().To(new Weapon("sword")).Bind();

            Assert.Throws<ArgumentException>(() => FeatherDL.Bind<IWeapon>().To(new Weapon("bow")).Bind());
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.Bind<IWeapon>().To(new Weapon("bow")).InBucket("unknown").Bind());
            Assert.Throws<ArgumentNullException>(() => FeatherDL.Bind<IWeapon>().To<Weapon>(null).Bind());
            // The three failed binds left the first binding alone, so exactly the sword is still
            // bound.
            Assert.Equal("sword", Assert.Single(FeatherDL.Resolve<IWeapon>().All()).Name);
        }

        [Fact]
        public void Unbind_RemovesFromATypeAnIdentifiedOrTheDefaultBucket()
        {
            Weapon sword = BindSwordBowAndAxe()[0];

            // FromBucket<Rack>() addresses the same bucket as typeof(Rack), which the helper
            // created and bound through InBucket<Rack>.
            FeatherDL.Unbind<IWeapon>().FromBucket<Rack>().Unbind();
            FeatherDL.Unbind<IWeapon>().FromBucket("ui").Unbind();
            Assert.Same(sword, Assert.Single(FeatherDL.Resolve<IWeapon>().All()));

            FeatherDL.Unbind<IWeapon>().FromDefaultBucket().Unbind();
            Assert.Empty(FeatherDL.Resolve<IWeapon>().All());
            // Once removed, unbinding the same type again throws rather than doing nothing.
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.Unbind<IWeapon>().FromDefaultBucket().Unbind());
        }

        [Fact]
        public void Resolve_FromEachBucketAndFromAnyOrAll()
        {
            Weapon[] weapons = BindSwordBowAndAxe();

            Assert.Same(weapons[0], FeatherDL.Resolve<IWeapon>().FromDefaultBucket().Resolve());
            Assert.Same(weapons[1], FeatherDL.Resolve<IWeapon>().FromBucket<Rack>().Resolve());
            Assert.Same(weapons[2], FeatherDL.Resolve<IWeapon>().FromBucket("ui").Resolve());
            // Any returns one of the three without the test fixing which, while All is expected in
            // the order default, Rack, "ui".
            Assert.Contains(FeatherDL.Resolve<IWeapon>().Any(), weapons);
            Assert.Contains(FeatherDL.Resolve<IWeapon>().AnySafe(), weapons);
            Assert.Equal(weapons, FeatherDL.Resolve<IWeapon>().All());
            Assert.Equal(weapons, FeatherDL.Resolve<IWeapon>().AllSafe());
        }

        [Fact]
        public void Resolve_OfAnUnboundTypeThrowsOrGivesNothing()
        {
            FeatherDL.CreateBucket("ui");

            // An unbound type makes Resolve and Any throw, while All, AnySafe and AllSafe give an
            // empty result or null.
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.Resolve<IWeapon>().FromBucket("ui").Resolve());
            Assert.Throws<KeyNotFoundException>(() => FeatherDL.Resolve<IWeapon>().Any());
            Assert.Empty(FeatherDL.Resolve<IWeapon>().All());
            Assert.Null(FeatherDL.Resolve<IWeapon>().AnySafe());
            Assert.Empty(FeatherDL.Resolve<IWeapon>().AllSafe());
            Assert.Empty(((DependencyLocator)FeatherDL.DependencyLocator).DependencyBucketMap.GetBucketsOfDependency(typeof(IWeapon)));
        }
    
        /// <summary>
        /// Binds a sword in the default bucket, a bow in the Rack bucket and an axe in the "ui" bucket.
        /// </summary>
        private static Weapon[] BindSwordBowAndAxe()
        {
            Weapon[] weapons = { new("sword"), new("bow"), new("axe") };
            // Both buckets are created before binding, because binding into an unknown bucket
            // throws KeyNotFoundException.
            FeatherDL.CreateBucket(typeof(Rack));
            FeatherDL.CreateBucket("ui");
            FeatherDL.Bind<IWeapon>().To(weapons[0]).Bind();
            FeatherDL.Bind<IWeapon>().To(weapons[1]).InBucket<Rack>().Bind();
            FeatherDL.Bind<IWeapon>().To(weapons[2]).InBucket("ui").Bind();
            return weapons;
        }
    }
}
