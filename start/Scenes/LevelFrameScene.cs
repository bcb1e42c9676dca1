/*
 * Builds the level frame in code. It makes a canvas with three level screens and the level-quit
 * screen, then a separate drafting-table object whose collider takes input. Drawing receives that
 * collider, the erazer cursor and one ToolButton per tool. DrawingController gets the tool menu,
 * the cross and LevelService's config.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Levels;
using Renravio.Services;

// The level frame: the level screens and the drafting table (Drawing, DrawingController, tool
// buttons in the tool menu) that LevelService fills for each level.
public static class LevelFrameScene
{
    public const string Name = "LevelFrame";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static void BuildScene()
    {
        var canvas = Build.Obj("LevelFrameCanvas", null, typeof(RectTransform)).transform;
        Build.Screen(canvas, GameScreenEnum.UITools, "Main");
        Build.Screen(canvas, GameScreenEnum.Level, "Main");
        Build.Screen(canvas, GameScreenEnum.Instructions, "Main");
        MenuScreens.LevelQuit(canvas);

        var table = Build.Obj("DraftingTable", null, typeof(BoxCollider2D));
        var t = table.transform;
        var menu = Build.Obj("ToolMenu", t);
        // The menu, the cross and the erazer cursor all start inactive.
        menu.SetActive(false);
        var buttons = new List<ToolButton>();
        foreach (var tool in new[] { DrawingTools.Dig, DrawingTools.LineSegment, DrawingTools.HalfLine, DrawingTools.Line, DrawingTools.Circle, DrawingTools.Undo, DrawingTools.Point })
        {
            // Each button is named after its tool, for example DigTool, and is kept in the list
            // that Drawing receives.
            var b = Build.Add<ToolButton>(tool + "Tool", menu.transform);
            b.tool = tool;
            buttons.Add(b);
        }
        var cross = Build.Obj("Cross", t);
        cross.SetActive(false);
        var erazer = Build.Obj("ErazerCursor", t);
        erazer.SetActive(false);
        Build.Set(table.AddComponent<Drawing>(), "inputReceiver", table.GetComponent<BoxCollider2D>(), "erazerCursor", erazer.transform, "toolButtons", buttons);
        // LevelService must already be registered with the ServiceLocator when this scene builds,
        // because its Config is read here.
        Build.Set(table.AddComponent<DrawingController>(), "menuObject", menu, "crossObject", cross,
            "config", ServiceLocator.Instance.GetService<LevelService>().Config);
        DraftingTable.Build(table, canvas);
    }
}
