/*
 * Drives the game without a player or renderer. Run boots it, then reads one command per line and
 * runs a fixed number of engine frames after each. It stops when input ends, a command reports the
 * game is quitting, or a quit is requested. Boot empties the engine loop and the ServiceLocator
 * singleton before registering all scene content. Pointer commands build PointerEventData by hand
 * and dispatch it through ExecuteEvents, keeping the pressed pointer in a static field from down
 * through drag to up. Look prints the state as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Candlelight.UI;
using GarsaZo.ServiceLoader;
using Renravio.Services;

// The host: boots the game from its init scene and drives the frame loop from typed input.
public static class GameHost
{
    /// <summary>
    /// Frames run after boot and after each command so the game reacts before the next line is
    /// read.
    /// </summary>
    const int FramesPerCommand = 5;
    /// <summary>
    /// The pointer between a down and its up; null otherwise, so a drag or up without a down does
    /// nothing.
    /// </summary>
    static PointerEventData pointer;

    // A fresh start: empty world, every scene's content registered, the init scene loaded.
    public static void Boot()
    {
        Fresh();
        pointer = null;
        InitScene.Register();
        GlobalScene.Register();
        LevelFrameScene.Register();
        IntroScene.Register();
        MenuScene.Register();
        MapContent.Register();
        LevelScenes.Register();
        CutsceneScene.Register();
        SceneManager.LoadScene(InitScene.Name);
    }

    // An empty world: no objects, scenes or engine state, no ServiceLocator.
    public static void Fresh()
    {
        EngineLoop.Reset();
        // Nulls ServiceLocator's private static instance field by reflection, dropping the
        // previous run's locator.
        typeof(ServiceLocator).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Run(TextReader input)
    {
        Boot();
        Frames();
        for (string line; !EngineLoop.QuitRequested && (line = input.ReadLine()) != null;)
            if (!Execute(line)) return;
        // End of input without a quit still ends the game.
        if (!EngineLoop.QuitRequested) Application.Quit();
    }

    static void Frames()
    {
        for (int i = 0; i < FramesPerCommand && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
    }

    // Runs one typed command, then a few frames; false once the game quits.
    public static bool Execute(string line)
    {
        // Splits on spaces and drops empty words; a blank line runs no frames.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        try
        {
            if (!Command(a)) return false;
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Malformed numbers, unknown keys or commands and missing arguments end up here; the
            // line is reported and skipped without running frames.
            Console.WriteLine("Bad input: " + line);
            return true;
        }
        Frames();
        return !EngineLoop.QuitRequested;
    }

    static bool Command(string[] a)
    {
        // Invariant culture, so decimals always use a dot.
        float F(int i) => float.Parse(a[i], System.Globalization.CultureInfo.InvariantCulture);
        switch (a[0])
        {
            // Names may contain spaces; the words are rejoined with single spaces.
            case "click": Click(string.Join(" ", a, 1, a.Length - 1)); break;
            case "down": Down(new Vector2(F(1), F(2))); break;
            case "drag": Drag(new Vector2(F(1), F(2))); break;
            case "up": Up(new Vector2(F(1), F(2))); break;
            case "key":
                // The key name is case-insensitive, and the key is held for exactly one frame
                // before the usual frames.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.SetKey(key, true);
                EngineLoop.Frame();
                Input.SetKey(key, false);
                break;
            case "wait": EngineLoop.RunFor(F(1)); break;
            case "link": Link(string.Join(" ", a, 1, a.Length - 1)); break;
            case "look": Look(); break;
            // Returns false, so Execute skips the frames and Run stops.
            case "quit": Application.Quit(); return false;
            default: throw new ArgumentException();
        }
        return true;
    }

    /// <summary>
    /// A left-button pointer at p whose press position equals its position and which is eligible
    /// for a click.
    /// </summary>
    static PointerEventData NewPointer(Vector2 p) =>
        new PointerEventData(EventSystem.current) { position = p, pressPosition = p, button = PointerEventData.InputButton.Left, eligibleForClick = true };

    // A pointer click on the named active object; an active input blocker lies over everything and takes it.
    static void Click(string name)
    {
        var go = Build.Named<Transform>(name)?.gameObject;
        if (!go) { Console.WriteLine("No active object named " + name); return; }
        // An active InputBlocker, if there is one, receives the press instead of the target.
        Press(Blocker() ?? go);
    }

    static GameObject Blocker() => UnityEngine.Object.FindObjectOfType<Renravio.UI.InputBlocker>()?.gameObject;

    // A pointer on the named link's glyphs in the active HyperText holding it (or on the input blocker over it).
    static void Link(string name)
    {
        // Takes the first active HyperText whose links include that name.
        var text = Array.Find(UnityEngine.Object.FindObjectsOfType<HyperText>(), h => h.GetLinks().Exists(l => l.Name == name));
        if (!text) Console.WriteLine("No active link named " + name);
        else if (Blocker() is GameObject blocker) Press(blocker);
        else text.ClickLink(name);
    }

    static void Press(GameObject go)
    {
        // Down, up and click all go to the object's hierarchy at its position, with no enter, exit
        // or drag events.
        var d = NewPointer(go.transform.position);
        d.pointerCurrentRaycast = d.pointerPressRaycast = new RaycastResult { gameObject = go, worldPosition = go.transform.position };
        d.pointerPress = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
        ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerClickHandler);
    }

    // The front-most raycast hit at the pointer's world point.
    public static GameObject Hit(PointerEventData d)
    {
        var hits = new List<RaycastResult>();
        if (EventSystem.current) EventSystem.current.RaycastAll(d, hits);
        // RaycastAll sorts its results, so the first is the front-most; with no hit, the result
        // has no gameObject.
        d.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
        return d.pointerCurrentRaycast.gameObject;
    }

    static void Down(Vector2 p)
    {
        var d = pointer = NewPointer(p);
        var go = Hit(d);
        d.pointerPressRaycast = d.pointerCurrentRaycast;
        d.pointerEnter = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerEnterHandler);
        // Falls back to the click handler, which Up compares against before sending a click.
        d.pointerPress = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
        d.rawPointerPress = go;
        // Only an object with a drag handler gets drag events; it is initialized here.
        d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
        if (d.pointerDrag) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
    }

    static void Drag(Vector2 p)
    {
        var d = pointer;
        if (d == null) return;
        // This delta from the previous position is what receivers such as DrawingController read
        // as ped.delta.
        d.delta = p - d.position;
        d.position = p;
        Hit(d);
        if (!d.pointerDrag) return;
        // Begin drag fires on the first drag, with no movement threshold.
        if (!d.dragging)
        {
            d.dragging = true;
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
        }
        ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
    }

    static void Up(Vector2 p)
    {
        var d = pointer;
        if (d == null) return;
        d.delta = p - d.position;
        d.position = p;
        var go = Hit(d);
        if (d.pointerPress) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
        // A click happens only if the release lands on something whose click handler is the
        // pressed object.
        if (d.pointerPress && d.eligibleForClick && ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == d.pointerPress)
            ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
        if (d.dragging)
        {
            // Drop goes to the object under the release, and end drag goes to the dragged object.
            ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
        }
        // Exit goes to the entered object at release, then the pointer is cleared.
        if (d.pointerEnter) ExecuteEvents.ExecuteHierarchy(d.pointerEnter, d, ExecuteEvents.pointerExitHandler);
        pointer = null;
    }

    /// <summary>
    /// At most two decimals in invariant culture, so 2.5 and 3 print as " (2.5, 3)".
    /// </summary>
    static string Grid(Vector2 p) => string.Format(System.Globalization.CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);

    // No renderer: prints the enabled screens and the texts on them, then the level's shapes and the
    // visible magnifier in grid units.
    static void Look()
    {
        foreach (var screen in UnityEngine.Object.FindObjectsOfType<GameScreen>())
        {
            // Disabled screens are skipped.
            if (!screen.IsScreenEnabled) continue;
            Console.WriteLine("screen " + screen.ScreenName + " (" + screen.GroupName + ")");
            foreach (var text in screen.GetComponentsInChildren<Text>()) Console.WriteLine("  text: " + text.text);
        }
        var levels = ServiceLocator.Instance.GetService<LevelService>();
        // Output ends after the screens when there is no level or drawing.
        if (!levels.HasLevel || !levels.Drawing) return;
        foreach (var shape in levels.Drawing.Primitives)
        {
            var t = ((Component)shape).transform;
            // Points go from the shape's local space to world, then to grid units, and "(Clone)"
            // is stripped from the name.
            Console.WriteLine("  shape " + t.name.Replace("(Clone)", "") + string.Concat(shape.Points.ConvertAll(p => Grid(levels.WorldToGrid(t.TransformPoint(p))))));
        }
        var magnifier = levels.Drawing.GetComponentInChildren<Schatzaffe.UI.MagnifierBlender>();
        // Printed only while the Animator's isVisible flag is set, at its position in Transform
        // mode.
        if (magnifier && magnifier.GetComponent<Animator>().GetBool("isVisible"))
            Console.WriteLine("  magnifier" + Grid(levels.WorldToGrid(magnifier.transform.position, Renravio.Config.GlobalLevelConfig.WorldToGridMode.Transform)));
    }
}
