/*
 * Tests the service registry, property store, tag components, audio lookup tables, enum-keyed
 * databases, instance pools, rect culling, serializable dictionary and singleton slots, each built
 * by hand on fresh objects or plain instances. Where a type keeps one static registered instance,
 * the tests handle it explicitly: the database helpers deregister the created asset before
 * instantiating the copy the static lookups read, and the singleton test frees its slot before it
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Critters.Meta;
using GarsaZo.Generals.PropertyObject;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Levels;
using Renravio.Map;
using Renravio.Oogatron;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using WinFlags = MarkerMetro.Unity.WinLegacy.Reflection.BindingFlags;

namespace CoreTests
{
    // J23: containers and helpers the services, map and audio rest on.
    public class ContainerTests : World
    {
        [Fact]
        public void ServiceLocatorFindsByTypeNameAndIndexAndKeepsSlotsOnDeregister()
        {
            var go = new GameObject();
            var l = ServiceLocator.Instance;
            ProbeA a = go.AddComponent<ProbeA>();
            ProbeB b = go.AddComponent<ProbeB>();
            // Indexes are handed out in registration order, starting at 0.
            Assert.Equal(new[] { 0, 1 }, new[] { l.Register(a), l.Register(b) });
            Assert.Same(b, l.GetService<ProbeB>());
            Assert.Same(b, l.GetService<ProbeB>("ProbeB"));
            Assert.Same(a, l.GetService<ProbeA>(0));
            // The index lookup by Probe returns slot 0, which holds a, while fetching the service
            // by that same type throws.
            Assert.Equal(0, l.GetServiceIndex<Probe>());
            Assert.Throws<Exception>(() => l.GetService<Probe>()); // by type: the exact type only
            Assert.Throws<Exception>(() => l.GetService<ProbeA>("None"));
            Assert.Throws<Exception>(() => l.GetService<ProbeA>(2));

            // Deregistering empties a slot but keeps it. Slot 0 becomes null and b keeps index 1.
            // A second deregistration of a reports false, and registering a again takes the new
            // slot 2 instead of reusing 0.
            Assert.True(l.Deregister(a));
            Assert.False(l.Deregister(a));
            Assert.Null(l.GetService<ProbeA>(0));
            Assert.Equal(new[] { -1, 1 }, new[] { l.GetServiceIndex("ProbeA"), l.GetServiceIndex(b) });
            Assert.Throws<Exception>(() => l.GetService<ProbeA>());
            Assert.Equal(2, l.Register(a));
            // While a ProbeA is registered, another ProbeA component is refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => l.Register(go.AddComponent<ProbeA>()));
        }

        [Fact]
        public void PropertyObjectModifiesOnlyModableValuesUpToItsCapacity()
        {
            var p = new GameObject().AddComponent<PropertyObject>();
            // The third argument makes hp modable. hp starts at 10, and Mod with true then sets it
            // to 3 instead of adding, so the flag means "set".
            Assert.True(p.Add("hp", 10, true));
            Assert.True(p.Add("max", 20));
            Assert.True(p.Mod("hp", 5));
            Assert.True(p.Mod("hp", 3, true) && p.Get("hp") == 3);
            // max was added without the flag, so Mod fails and max stays 20.
            Assert.False(p.Mod("max", 1));
            Assert.Equal(20, p.Get("max"));
            Assert.True(p.Exist("gold", true) && p.Mod("gold", 2)); // auto-added as modable zero
            Assert.True(p.Del("max"));
            Assert.False(p.Del("max") || p.Exist("max"));
            // Capacity: after max is deleted, hp and gold remain. Eight more fit and the eleventh
            // add fails, so the object holds ten values.
            for (int i = 0; i < 8; i++) Assert.True(p.Add("x" + i, i));
            Assert.False(p.Add("full", 1));
        }

        [Fact]
        public void PropertyLookupAfterAMissOrAClearSeesTheList()
        {
            var p = new GameObject().AddComponent<PropertyObject>();
            p.Add("hp", 10);
            Assert.Equal(10, p.Get("hp"));
            // The out-parameter lookup reports a missing name with false and still finds hp right
            // after that miss.
            Assert.False(p.Get("none", out _));
            Assert.True(p.Get("hp", out var hp));
            Assert.Equal(10, hp);
            p.ClearAll();
            Assert.False(p.Exist("hp"));
        }

        [Fact]
        public void WinLegacyBindingFlagsCombineWithoutMatchingOtherFlags()
        {
            // HasFlag checks bits, so these pairs show the flags share no bits: Public|Instance
            // does not contain InvokeMethod, for example.
            Assert.False((WinFlags.Public | WinFlags.Instance).HasFlag(WinFlags.InvokeMethod));
            Assert.False(WinFlags.Static.HasFlag(WinFlags.Public) || WinFlags.DeclaredOnly.HasFlag(WinFlags.NonPublic));
        }

        [Fact]
        public void TaggedObjectsMatchExactlyAndKeepNoDuplicates()
        {
            var g = new GameObject();
            // The tag lists are set while g is inactive, and only then is g activated.
            g.SetActive(false);
            var plain = Build.Set(g.AddComponent<TaggedObject>(), "tags", new List<string> { "Enemy" });
            var hashed = Build.Set(g.AddComponent<HashTaggedObject>(), "tagStrings", new List<string> { "Enemy" });
            g.SetActive(true);
            foreach (ITaggedObject t in new ITaggedObject[] { plain, hashed })
            {
                Assert.True(t.HasTag("Enemy"));
                // Matching is case-sensitive.
                Assert.False(t.HasTag("enemy"));
                // Adding Boss twice and removing it once leaves no Boss, so no duplicate is kept.
                // Removing an absent tag changes nothing, and Enemy survives.
                t.AddTag("Boss");
                t.AddTag("Boss");
                t.RemoveTag("Boss");
                t.RemoveTag("Missing");
                Assert.False(t.HasTag("Boss"));
                Assert.True(t.HasTag("Enemy"));
            }
        }

        /// <summary>
        /// No audio clip is needed, because only the keys and their cross references are checked.
        /// </summary>
        static Clips.KeyEntry Clip(string key, string layer) => new Clips.KeyEntry { clipKey = key, layerKey = layer };

        [Fact]
        public void OogatronDatabaseIndexesKeysAndResolvesReferencesBetweenTables()
        {
            var clips = ScriptableObject.CreateInstance<OogatronClipTable>();
            var layers = ScriptableObject.CreateInstance<OogatronLayerTable>();
            var faders = ScriptableObject.CreateInstance<OogatronFaderTable>();
            // theme appears twice with different layers, and bad names a layer that does not
            // exist.
            Build.Set(clips.table, "entries", new[] { Clip("theme", "Music"), Clip("click", "Sfx"), Clip("bad", "Missing"), Clip("theme", "Sfx") });
            Build.Set(layers.table, "entries", new[] { new Layers.KeyEntry { layerKey = "Music", volumeKey = "music" }, new Layers.KeyEntry { layerKey = "Sfx" } });
            Build.Set(faders.table, "entries", new[] { new Faders.KeyEntry { faderKey = "toMenu", fadeType = Faders.FadeType.FadeInClip, fadeClipKey = "theme", fadeLayerKey = "Music" } });
            var db = new Database { clipTable = clips, layerTable = layers, faderTable = faders, volumeTable = ScriptableObject.CreateInstance<OogatronVolumeTable>() };
            db.Init();

            // click and Sfx sit at index 1. An unknown clip key gives -1, and so does music,
            // because the volume table has no entries.
            Assert.Equal(new[] { 1, 1, -1, -1 }, new[] { db.GetIndex(TableIndex.ClipTable, "click"), db.GetIndex(TableIndex.LayerTable, "Sfx"),
                db.GetIndex(TableIndex.ClipTable, "none"), db.GetIndex(TableIndex.VolumeTable, "music") }); // the volume table is empty
            Assert.Equal(new[] { 0, 1, 2, 0 }, db.clipIndexTable.Entries.Select(e => e.clipIndex)); // a repeated key shares its index
            // Each clip resolves its own layer: Music is 0, Sfx is 1 and Missing is -1. The second
            // theme entry resolves its own Sfx to 1.
            Assert.Equal(new[] { 0, 1, -1, 1 }, db.clipIndexTable.Entries.Select(e => e.layerIndex));
            // Music's volume key finds nothing in the empty volume table.
            Assert.Equal(-1, db.layerIndexTable[0].volumeIndex);
            var f = db.faderIndexTable[0];
            // The fader resolves theme to 0 and Music to 0, and its unset cross-fade layer to -1.
            Assert.Equal(new[] { 0, 0, -1 }, new[] { f.fadeClipIndex, f.fadeLayerIndex, f.crossFadeLayerIndex });
        }

        // The asset as Unity loads it: its entries are in place when OnEnable builds the lookup.
        static AnimationKeyDatabase Keys(params AnimationKeys[] keys)
        {
            var asset = ScriptableObject.CreateInstance<AnimationKeyDatabase>();
            // Each value "index:key" shows which entry answered.
            Build.Set(asset, "entries", keys.Select((k, i) => new AnimationKeyDatabaseEntry { key = k, value = i + ":" + k }).ToArray());
            // The created asset is deregistered so the static lookups below answer from the
            // instantiated copy.
            AnimationKeyDatabase.DeregisterInstance(asset);
            return Object.Instantiate(asset);
        }

        [Fact]
        public void AnimationKeyDatabaseResolvesEveryKeyToItsFirstEntry()
        {
            var all = (AnimationKeys[])Enum.GetValues(typeof(AnimationKeys));
            // One entry per key in enum order, plus a second CloudAppears at the end. Every key,
            // CloudAppears included, returns the value built from its own enum position, so the
            // later duplicate never wins.
            Keys(all.Append(AnimationKeys.CloudAppears).ToArray());
            for (int i = 0; i < all.Length; i++) Assert.Equal(i + ":" + all[i], AnimationKeyDatabase.GetValue(all[i]));
        }

        [Fact]
        public void EnumDatabaseFailsOnAKeyWithoutEntry()
        {
            var db = Keys(AnimationKeys.ShipAppears);
            Assert.Equal("0:ShipAppears", db[AnimationKeys.ShipAppears]);
            // GetValue on a key without an entry throws IndexOutOfRangeException. ContainsKey
            // answers false for that key and for the cast value 42.
            Assert.Throws<IndexOutOfRangeException>(() => AnimationKeyDatabase.GetValue(AnimationKeys.ShipDisappears));
            Assert.False(AnimationKeyDatabase.ContainsKey(AnimationKeys.ShipDisappears) || AnimationKeyDatabase.ContainsKey((AnimationKeys)42));
        }

        public enum Signed { Minus = -1, Zero, One, Two }
        /// <summary>
        /// The subclass adds no body of its own. The test below checks that it still covers its
        /// enum through the inherited static members.
        /// </summary>
        public class SignedNames : EnumDatabase<Signed, string, EnumDatabaseEntry<Signed, string>> { }

        [Fact]
        public void EnumDatabaseWithAnEmptyBodyCoversItsEnumAndEnumMetaSortsByValue()
        {
            var asset = ScriptableObject.CreateInstance<SignedNames>();
            Build.Set(asset, "entries", new[] { new EnumDatabaseEntry<Signed, string> { key = Signed.Two, value = "two" } });
            SignedNames.DeregisterInstance(asset);
            Object.Instantiate(asset);
            // Only Two has an entry, and it is read through the subclass's static ContainsKey and
            // GetValue.
            Assert.True(SignedNames.ContainsKey(Signed.Two));
            Assert.Equal("two", SignedNames.GetValue(Signed.Two));
            // Enum.GetValues lists Minus last; sorted by value it comes first.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { Signed.Minus, Signed.Zero, Signed.One, Signed.Two }.Select(v => EnumMeta<Signed>.GetEntry(v).SortedIndex));
        }

        /// <summary>
        /// A ctx of -1 marks an item that holds no context.
        /// </summary>
        class Item { public int ctx = -1; }
        /// <summary>
        /// Counts creations and destructions. Init refuses negative contexts, and Deinit puts ctx
        /// back to -1.
        /// </summary>
        class Factory : InstancePool<Item, int>.IInstanceFactory
        {
            public int created, destroyed;
            public Item Create() { created++; return new Item(); }
            public void Destroy(Item i) => destroyed++;
            public bool Init(Item i, int c) { i.ctx = c; return c >= 0; }
            public bool Deinit(Item i) { i.ctx = -1; return true; }
        }

        [Fact]
        public void InstancePoolsRefuseWhenFullAndMoveTheLastIntoAFreedSlot()
        {
            var f = new Factory();
            var pool = new InstancePool<Item, int>(f, 2);
            Assert.Equal(-1, pool.Add(-5)); // the factory refuses the context
            // Capacity is 2, so the third add gives -1.
            Assert.Equal(new[] { 0, 1, -1 }, new[] { pool.Add(10), pool.Add(11), pool.Add(12) });
            // Removing slot 0 moves the last instance (ctx 11) into it. Slot 1 is then empty, and
            // removing it fails.
            Assert.True(pool.RemoveByIndex(0));
            Assert.False(pool.RemoveByIndex(1));
            Assert.Equal(new[] { 11 }, pool.Instances.Select(i => i.ctx));
            pool.DestroyPool();
            // DestroyPool destroys as many items as the factory created: two.
            Assert.Equal(new[] { 2, 2 }, new[] { f.created, f.destroyed });

            var dict = new InstancePoolDict<string, Item, int>(new Factory(), 2);
            Assert.Equal(new[] { 0, 1, -1 }, new[] { dict.Add("a", 1), dict.Add("b", 2), dict.Add("c", 3) });
            Assert.False(dict.ContainsKey("c"));
            // Removing a moves b into index 0, the freed slot, and c then gets index 1. RemoveAll
            // empties the keys and frees both slots.
            Assert.True(dict.RemoveByKey("a"));
            Assert.False(dict.RemoveByKey("a"));
            Assert.Equal(0, dict.GetIndexByKey("b"));
            Assert.Equal("b", dict.GetKeyByIndex(0));
            Assert.Equal(2, dict["b"].ctx);
            Assert.Equal(1, dict.Add("c", 3));
            dict.RemoveAll();
            Assert.Empty(dict.Keys);
            Assert.Equal(2, dict.FreeCount);
        }

        [Fact]
        public void RectCullingReportsRectsAppearingAndDisappearing()
        {
            // Capacity 3, so the fourth Add returns false.
            var rects = new SortedRects(3);
            rects.Add(new Rect(0, 0, 10, 10), 1);
            rects.Add(new Rect(100, 0, 10, 10), 2);
            rects.Add(new Rect(0, 100, 10, 10), 3);
            Assert.False(rects.Add(new Rect(0, 0, 1, 1), 4));
            rects.Sort();

            var c = new GameObject().AddComponent<RectCullingComponent>();
            var log = new List<string>();
            Build.Get<RectCullingComponent.OnRectAppearedEvent>(c, "onRectAppeared").AddListener((_, id) => log.Add("+" + id));
            Build.Get<RectCullingComponent.OnRectDisappearedEvent>(c, "onRectDisappeared").AddListener((_, id) => log.Add("-" + id));
            // Before Init there is nothing to cull, and UpdateCulling returns false.
            Assert.False(c.UpdateCulling(new Rect(0, 0, 20, 20)));
            c.Init(rects, 3, RectCulling.PhaseAxis.Auto);
            // Trace: (-5,-5,20,20) covers rect 1, giving +1, and repeating it gives nothing. x 50
            // to 120 holds rect 2 but not rect 1, giving -1 +2. The 200-wide screen holds all
            // three, giving +1 +3. The far screen holds none, giving -1 -2 -3.
            foreach (var screen in new[] { new Rect(-5, -5, 20, 20), new Rect(-5, -5, 20, 20), new Rect(50, -5, 70, 20), new Rect(-5, -5, 200, 200), new Rect(500, 500, 5, 5) })
            {
                Assert.True(c.UpdateCulling(screen));
                log.Add("|");
            }
            Assert.Equal("+1 | | -1 +2 | +1 +3 | -1 -2 -3 |", string.Join(" ", log));
        }

        [Fact]
        public void DictionaryWrapperRoundTripsThroughJsonUtility()
        {
            var d = new LevelGraph.BottleIdDictType();
            d.Add(1, 3);
            d.Add(4, 5);
            var back = JsonUtility.FromJson<LevelGraph.BottleIdDictType>(JsonUtility.ToJson(d));
            Assert.Equal(new Dictionary<int, int> { { 1, 3 }, { 4, 5 } }, back.Dict);
            // Keys and values pair up only as far as the shorter list: three keys with one value
            // give just {1: 7}.
            var partial = JsonUtility.FromJson<LevelGraph.BottleIdDictType>("{\"serializationKeys\":[1,2,3],\"serializationValues\":[7]}");
            Assert.Equal(new Dictionary<int, int> { { 1, 7 } }, partial.Dict);
        }

        [Fact]
        public void DictionaryWrapperClearedAfterAWriteWritesEmpty()
        {
            var d = new LevelGraph.BottleIdDictType();
            d.Add(1, 3);
            // A write before the Clear must not leave old entries behind: the next write after
            // Clear has none.
            JsonUtility.ToJson(d);
            d.Clear();
            Assert.Equal(0, JsonUtility.FromJson<LevelGraph.BottleIdDictType>(JsonUtility.ToJson(d)).Count);
        }

        class Marker { }

        [Fact]
        public void SingletonSlotIsClaimedOnceAndFreedOnlyByItsHolder()
        {
            Marker a = new Marker(), b = new Marker();
            // null is refused.
            Assert.False(Singleton<Marker>.RegisterInstance(null));
            Assert.True(Singleton<Marker>.RegisterInstance(a));
            // While a holds the slot, registering b fails.
            Assert.False(Singleton<Marker>.RegisterInstance(b));
            // Setting Instance to b does not replace a. The SingletonComponent view of Marker
            // returns the same a, so the slot is shared.
            Singleton<Marker>.Instance = b;
            Assert.Same(a, SingletonComponent<Marker>.Instance);
            // b is not the holder, so it cannot free the slot.
            Assert.False(SingletonAsset<Marker>.DeregisterInstance(b));
            Assert.True(Singleton<Marker>.DeregisterInstance(a));
            Assert.Null(Singleton<Marker>.Instance);
            Assert.True(Singleton<Marker>.RegisterInstance(b));
            // Frees the slot again, so no Marker stays registered after the test.
            Singleton<Marker>.DeregisterInstance(b);
        }
    }
}
