using UnityEngine;
using UnityEngine.SceneManagement;
using Renravio.Levels;
using Renravio.Map;

// The map content (a prefab, as OverviewMapController instantiates it): one LevelData per level,
// with LevelGraphContent at its root (MapScene dresses it and builds the map scene).
public static class MapContent
{
    public const string Name = "Map", LevelsName = "MapLevels";

    // id, main-line order (-1: secret), secret level branching off it, bottle ids required, position on the map (from its lower left)
    public static readonly (int id, int order, int secret, int[] bottles, Vector2 pos)[] Levels =
    {
        (1, 1, 3, new int[0], new Vector2(300, 300)),
        (2, 2, -1, new int[0], new Vector2(300, 1700)),
        (3, -1, -1, new[] { 1 }, new Vector2(900, 900)),
    };

    public static GameObject Prefab;

    public static void Register()
    {
        SceneManager.RegisterScene(Name, BuildScene);
        SceneManager.RegisterScene(LevelsName, () => { });
    }

    public static GameObject MakePrefab(Transform holder)
    {
        Prefab = Build.Obj("MapContent", holder, typeof(RectTransform), typeof(LevelGraphContent));
        ((RectTransform)Prefab.transform).sizeDelta = new Vector2(1200, 2000);
        foreach (var l in Levels)
        {
            var data = Build.Obj("Island" + l.id, Prefab.transform, typeof(RectTransform), typeof(LevelData)).GetComponent<LevelData>();
            ((RectTransform)data.transform).anchoredPosition = l.pos;
            data.levelId = l.id;
            data.levelOrder = l.order;
            data.secretLevelId = l.secret;
            data.requiredBottleIds = l.bottles;
        }
        MapScene.Dress(Prefab);
        return Prefab;
    }

    static void BuildScene() => MapScene.BuildScene(Build.Obj("MapCanvas", null, typeof(RectTransform)).transform);
}
