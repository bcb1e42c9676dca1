using UnityEngine;
using UnityEngine.SceneManagement;
using Renravio;
using Renravio.Levels;
using Renravio.Map;

// The map content (a prefab, as OverviewMapController instantiates it): one LevelData per level,
// with LevelGraphContent at its root; and the map scene with the Map screen showing a copy.
public static class MapContent
{
    public const string Name = "Map", LevelsName = "MapLevels";

    // id, main-line order (-1: secret), secret level branching off it, bottle ids required, position on the map
    public static readonly (int id, int order, int secret, int[] bottles, Vector2 pos)[] Levels =
    {
        (1, 1, 3, new int[0], new Vector2(-300, 0)),
        (2, 2, -1, new int[0], new Vector2(300, 0)),
        (3, -1, -1, new[] { 1 }, new Vector2(0, 300)),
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
        ((RectTransform)Prefab.transform).sizeDelta = new Vector2(1200, 800);
        foreach (var l in Levels)
        {
            var data = Build.Obj("Island" + l.id, Prefab.transform, typeof(RectTransform), typeof(LevelData)).GetComponent<LevelData>();
            ((RectTransform)data.transform).anchoredPosition = l.pos;
            data.levelId = l.id;
            data.levelOrder = l.order;
            data.secretLevelId = l.secret;
            data.requiredBottleIds = l.bottles;
        }
        return Prefab;
    }

    static void BuildScene()
    {
        var canvas = Build.Obj("MapCanvas", null, typeof(RectTransform)).transform;
        Object.Instantiate(Prefab, Build.Screen(canvas, GameScreenEnum.Map, "Main").transform);
    }
}
