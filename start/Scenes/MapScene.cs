using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Polylux;
using Renravio;
using Renravio.Map;
using Renravio.Services;
using Renravio.UI.Controllers;

// The overview map: the animation key and config databases, what the map content holds besides its
// LevelData (visualiser with the IslandVisuals prefab, plotter with line and segment prefabs, culling,
// ship, a LevelButton per island), and the map scene whose OverviewMapController loads that content.
public static class MapScene
{
    // The listeners the editor stores on the content's culling events (Instantiate copies no runtime ones).
    public class ContentLinks : MonoBehaviour
    {
        void Awake()
        {
            var c = GetComponent<RectCullingComponent>();
            var v = GetComponent<IslandVisualizer>();
            var p = GetComponent<Plotter>();
            var on = Build.Get<RectCullingComponent.OnRectAppearedEvent>(c, "onRectAppeared");
            var off = Build.Get<RectCullingComponent.OnRectDisappearedEvent>(c, "onRectDisappeared");
            on.AddListener(v.OnRectAppeared);
            on.AddListener(p.OnRectAppeared);
            off.AddListener(v.OnRectDisappeared);
            off.AddListener(p.OnRectDisappeared);
        }
    }

    // As a loaded asset: the entries are there when OnEnable builds the lookup.
    static T Db<T>(Array entries) where T : ScriptableObject
    {
        var db = Build.Set(ScriptableObject.CreateInstance<T>(), "entries", entries);
        typeof(T).BaseType.GetMethod("InitLookup", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        return db;
    }

    static string Sound(AnimationConfigs c) =>
        c == AnimationConfigs.DelayPerLineSegment ? "MapLine" : c == AnimationConfigs.DelayBeforeCloud ? "MapCloud" : c == AnimationConfigs.DelayBeforeShipAppears ? "MapShip" : "";

    // A UI object anchored at its parent's lower left corner, where map coordinates start.
    static RectTransform Rect(string name, Transform parent, Vector2 size, params Type[] components)
    {
        var t = (RectTransform)Build.Obj(name, parent, typeof(RectTransform)).transform;
        foreach (var c in components) t.gameObject.AddComponent(c);
        t.anchorMin = t.anchorMax = Vector2.zero;
        t.sizeDelta = size;
        return t;
    }

    static GameObject Overlay(Transform parent, string text)
    {
        var g = Build.Obj(text, parent, typeof(RectTransform));
        Build.Text(g.transform, text);
        return g;
    }

    // An animator with a default state, trigger-entered states of a set length that return when played, and a behaviour.
    static Animator Anim<B>(GameObject g, string idle, params (string trigger, string state, string after)[] states) where B : StateMachineBehaviour
    {
        var a = g.AddComponent<Animator>();
        a.AddState(idle, 1);
        foreach (var s in states)
        {
            a.AddState(s.state, 0.5f);
            a.AddTransition(null, s.state, s.trigger);
            if (s.after != null) a.AddTransition(s.state, s.after, null);
        }
        a.AddBehaviour<B>();
        return a;
    }

    // Dresses the map content prefab (its root and LevelData islands as MapContent made them).
    public static void Dress(GameObject map)
    {
        var holder = map.transform.parent;
        var keys = Db<AnimationKeyDatabase>(Array.ConvertAll((AnimationKeys[])Enum.GetValues(typeof(AnimationKeys)),
            k => new AnimationKeyDatabaseEntry { key = k, value = k.ToString() }));
        var configs = new AnimationConfigDatabaseEntry[(int)AnimationConfigs.Last];
        for (int i = 0; i < configs.Length; i++)
            configs[i] = new AnimationConfigDatabaseEntry { key = (AnimationConfigs)i, value = new AnimationConfigDatabaseValue { delay = i == 0 ? 0.02f : 0.1f, sound = Sound((AnimationConfigs)i) } };
        map.AddComponent<AssetHolder>().assets = new ScriptableObject[] { keys, Db<AnimationConfigDatabase>(configs) };

        var island = Build.Obj("IslandVisuals", holder, typeof(RectTransform), typeof(IslandVisuals));
        Build.Set(island.GetComponent<IslandVisuals>(), "cloudOverlay", Overlay(island.transform, "cloud"), "bottleOverlay", Overlay(island.transform, "bottle"),
            "mapPieceOverlay", Overlay(island.transform, "map piece"), "label", Build.Text(island.transform, ""),
            "islandVisualsAnimator", Anim<IslandVisualsBehaviour>(island, "Island", ("CloudAppears", "Cloudy", null), ("CloudDisappears", "CloudDisappearsState", "Island")));
        var line = Rect("PlotterLine", holder, Vector2.zero, typeof(PlotterLine));
        line.pivot = new Vector2(0, 0.5f);
        var segment = Rect("PlotterSegment", holder, new Vector2(10, 10), typeof(PlotterSegment), typeof(Image)).gameObject;
        segment.GetComponent<Image>().raycastTarget = false;

        var lines = Rect("Lines", map.transform, Vector2.zero);
        lines.anchorMax = Vector2.one;
        lines.SetAsFirstSibling();
        var pool = Rect("Pool", map.transform, Vector2.zero);
        pool.gameObject.SetActive(false);
        var ship = Rect("Ship", map.transform, new Vector2(80, 80), typeof(Ship)).gameObject;
        Build.Set(ship.GetComponent<Ship>(), "shipObject", ship, "shipAnimator",
            Anim<ShipBehaviour>(ship, "ShipIdle", ("ShipAppears", "ShipAppearsState", "ShipIdle"), ("ShipDisappears", "ShipDisappearsState", "ShipHidden")));
        Build.Text(ship.transform, "ship");

        var visualizer = Build.Set(map.AddComponent<IslandVisualizer>(), "islandVisualsPrefab", island, "ship", ship.GetComponent<Ship>());
        Build.Set(map.AddComponent<Plotter>(), "maxSegmentCount", 100, "segmentDistance", 50f, "islandVisualizer", visualizer, "linePrefab", line.gameObject,
            "segmentPrefab", segment, "inactiveLineParent", pool, "inactiveSegmentParent", pool, "activeLineParent", lines, "activeSegmentParent", lines,
            "segmentKeyGenerator", new PlotterSegmentKeyGenerator { firstOutOfRangeSegmentIndex = 100, firstOutOfRangeLevelId = 10 });
        map.AddComponent<RectCullingComponent>();
        map.AddComponent<ContentLinks>();
        foreach (var data in map.GetComponentsInChildren<LevelData>(true))
        {
            var t = (RectTransform)data.transform;
            t.anchorMin = t.anchorMax = Vector2.zero;
            data.gameObject.AddComponent<LevelButton>();
        }
    }

    // The map scene: a Polylux root whose Map slide's OverviewMapController loads the content into its scroll
    // view; OverviewMapScript beside it; a back button (and the back key) leaves for the menu.
    public static void BuildScene(Transform canvas)
    {
        var flow = canvas.gameObject.AddComponent<GameFlowConnector>();
        var stock = Build.Obj("Stock", canvas, typeof(RectTransform), typeof(Slide));
        stock.SetActive(false);
        Build.Set(canvas.gameObject.AddComponent<UIRootContext>(), "stock", stock.GetComponent<Slide>(), "baseTransform", canvas);
        var screen = Build.Screen(canvas, GameScreenEnum.Map, "Main");
        Build.Set(screen.AddComponent<Slide>(), "switchBackOnEsc", false);
        Build.Set(screen.AddComponent<OverviewMapController>(), "contentPrefab", MapContent.Prefab);
        var map = screen.AddComponent<OverviewMapScript>();
        map.onUnlockedLevelClicked.AddListener(() => flow.Begin("LevelEnter"));
        var scroll = Build.Obj("MapScroll", screen.transform, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1200, 800);
        scroll.horizontal = false;
        scroll.viewport = (RectTransform)Build.Obj("Viewport", scroll.transform, typeof(RectTransform), typeof(Image)).transform;
        scroll.viewport.anchorMin = Vector2.zero;
        scroll.viewport.anchorMax = Vector2.one;
        scroll.viewport.sizeDelta = Vector2.zero;
        scroll.onValueChanged.AddListener(_ => map.OnValuechanged());
        var back = MenuScreens.Button(screen.transform, "MapBack", () => flow.Begin("MapExit"));
        MenuScreens.BackKey(screen, back, false);
        UiParts.Map(screen, scroll, map);
    }
}
