using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using Renravio.Levels;

// One scene per level of the map content: the Level (in grid units, as Level.UpdateTransform
// scales it) with its island, treasure and flowchart. The first level allows only a few tools.
public static class LevelScenes
{
    public const string IslandContainer = "Islands";

    public static string SceneName(int id) => "Level_" + id.ToString("D3");

    public static void Register()
    {
        foreach (var l in MapContent.Levels)
        {
            int id = l.id;
            SceneManager.RegisterScene(SceneName(id), () => BuildLevel(id));
        }
    }

    static void BuildLevel(int id)
    {
        var root = new GameObject("Level" + id);
        var island = Build.Obj("Island", Build.Obj(IslandContainer, root.transform).transform, typeof(SpriteRenderer), typeof(BoxCollider2D));
        island.GetComponent<SpriteRenderer>().sprite = Build.BlankSprite();
        var box = island.GetComponent<BoxCollider2D>();
        box.offset = new Vector2(8, 5);
        box.size = new Vector2(10, 6);
        var treasure = Build.Add<Landmark>("Treasure", root.transform);
        treasure.transform.localPosition = new Vector3(5 + id, 4, 0);
        Build.Add<Flowchart>("Flowchart", root.transform);
        var level = Build.Set(root.AddComponent<Level>(), "treasure", treasure);
        if (id == 1)
        {
            level.allowedTools = Level.AllowedTools.OnlyListed;
            level.toolList = new[] { DrawingTools.Dig, DrawingTools.LineSegment, DrawingTools.Undo, DrawingTools.Erazer };
        }
        LevelPlay.Build(id, level);
        Flowcharts.Level(root);
    }
}
