/*
 * Plays levels through the running game: Boot, then typed commands such as "down x y", "drag x y",
 * "up x y", "click Name", "wait s" and "link name", with grid points turned into world points by
 * W. Use opens the ring menu with a tap and then presses or drags a tool button; Grid and Shapes
 * read drawn primitives back as grid points and prefab names, and Saved reads the savegame file
 * for Contains checks. FirstLevel and Level2 bring a test into the tutorial level or level 2; the
 * last tests call the services directly, some without booting.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Candlelight.UI;
using Renravio;
using Renravio.Config;
using Renravio.Levels;
using Renravio.Services;
using Renravio.Transitions;
using Renravio.UI.Controllers;
using SmoothMoves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Act = Renravio.Levels.ForcedActions.Action;
using Tool = Renravio.Levels.DrawingTools;

// Level play (J4's level part, J5-J11) through the start's scenes with typed pointer commands on
// the drafting table, in a temp save folder; then the rules those jobs rest on.
public class LevelPlayTests : World
{
    /// <summary>
    /// Fetched anew on each use, so it follows whichever level service is registered at the time.
    /// </summary>
    static LevelService L => Svc<LevelService>();
    static DrawingController DC => Svc<UIService>().DrawingController;
    /// <summary>
    /// Drops all whitespace so Contains can look for compact JSON such as "finishedLevelIds":[1,2]
    /// however the file is laid out.
    /// </summary>
    static string Saved() => string.Concat(File.ReadAllText(Path.Combine(Dir, "SaveGames", "savegame.json")).Where(c => !char.IsWhiteSpace(c)));

    /// <summary>
    /// Invariant culture keeps the decimal point a dot, e.g. "4.5 2.6", whatever the machine's
    /// locale.
    /// </summary>
    static string At(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
    static Vector2 W(float x, float y) => L.GridToWorld(new Vector2(x, y));
    /// <summary>
    /// The button is the drawing's child "ToolMenu/" plus the tool name plus "Tool", e.g.
    /// "ToolMenu/DigTool" for Tool.Dig.
    /// </summary>
    static Vector2 Button(Tool t) => L.Drawing.transform.Find("ToolMenu/" + t + "Tool").position;
    /// <summary>
    /// Press and release at the same point with nothing between.
    /// </summary>
    static void Tap(Vector2 p) => Run("down " + At(p), "up " + At(p));
    // Opens the ring menu on (x, y) and uses the tool: dragged to (x1, y1), or pressed.
    static void Use(Tool t, int x, int y, int x1 = -1, int y1 = -1)
    {
        Tap(W(x, y));
        var b = At(Button(t));
        // x1 below zero, the default, means the button is pressed in place; otherwise it is
        // dragged to grid (x1, y1) and released there.
        if (x1 < 0) Run("down " + b, "up " + b);
        else Run("down " + b, "drag " + At(W(x1, y1)), "up " + At(W(x1, y1)));
    }
    /// <summary>
    /// Points are local to the primitive, so each goes through its transform to world and then to
    /// the grid with default rounding.
    /// </summary>
    static Vector2[] Grid(IPrimitive p) => p.Points.Select(v => L.WorldToGrid(((Component)p).transform.TransformPoint(v))).ToArray();
    /// <summary>
    /// Instantiated shapes carry "(Clone)" after the prefab name; cutting it lets names compare as
    /// plain prefab names.
    /// </summary>
    static string[] Shapes() => L.Drawing.Primitives.Select(p => ((Component)p).name.Replace("(Clone)", "")).ToArray();

    // First start: intro, then the tutorial level 1 once its intro dialog is over.
    static void FirstLevel()
    {
        Boot();
        Run("click Launch", "wait 12");
        Assert.Equal(1, L.LevelId);
    }

    // Level 2 as the map enters it, once level 1 counts as finished.
    static void Level2()
    {
        FirstLevel();
        // Level 1 is marked finished directly, so level 2 is unlocked before the map is reached
        // through a LevelExit transition.
        L.LevelGraph.SetLevelFinished(1, false);
        Svc<TransitionService>().Begin("LevelExit");
        Run("wait 3", "click Island2", "wait 10");
        Assert.Equal(2, L.LevelId);
    }

    [Fact] // J4, the level part
    public void EnteringALevelSetsUpDrawingsTrackersToolsAndStartsIt()
    {
        FirstLevel();
        // Level 1 hides at least one tool button; level 2 shows them all below.
        Assert.Contains(L.Drawing.ToolButtons, b => !b.gameObject.activeSelf);
        L.LevelGraph.SetLevelFinished(1, false);
        Svc<TransitionService>().Begin("LevelExit");
        Run("wait 3");
        int started = 0;
        // Added after level 1, so the listener counts only level 2's start.
        Svc<TransitionService>().EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].AddListener(() => started++);
        Run("click Island2", "wait 10");
        Assert.Equal(2, L.LevelId);
        Assert.Equal(1, started);
        var segment = Assert.Single(L.Drawing.Primitives);
        // Level 2 starts with one preset segment from grid (4, 6) to (10, 6), and its edge
        // collider uses the same points.
        Assert.Equal(new[] { new Vector2(4, 6), new Vector2(10, 6) }, Grid(segment));
        Assert.Equal(segment.Points, ((Component)segment).GetComponent<EdgeCollider2D>().points);
        Assert.Same(L.Level.GetComponentInChildren<Fungus.Flowchart>(), L.Flowchart);
        // Entering a level fills both dialog trackers and points the service's flowchart at the
        // one in the level.
        Assert.True(Svc<DialogService>().IntroDialogTracker.HasBlocks && Svc<DialogService>().OutroDialogTracker.HasBlocks);
        Assert.All(L.Drawing.ToolButtons, b => Assert.True(b.gameObject.activeSelf));
        Assert.True(Shown(GameScreenEnum.Level) && Shown(GameScreenEnum.UITools) && !Shown(GameScreenEnum.Map));
    }

    [Fact] // J5
    public void TheRingMenuToolsDrawSnappedShapesAndUndoRemovesTheLast()
    {
        Level2();
        var magnified = new List<bool>();
        Svc<UIService>().onMagnifierVisibilityChange += magnified.Add;
        // A press 0.02 off grid (3, 2): the cross snaps to the grid point while the magnifier
        // stays under the finger.
        var p = W(3, 2) + new Vector2(0.02f, -0.02f);
        Run("down " + At(p), "wait 0.3");
        Assert.True(DC.IsCrossVisible && W(3, 2) == (Vector2)L.Drawing.transform.Find("Cross").position && p == (Vector2)L.Drawing.transform.Find("Magnifier").position);
        Run("up " + At(p), "wait 0.3");
        Assert.True(DC.IsMenuVisible && !DC.IsCrossVisible);
        // The menu opens round the tapped point; the Dig button sits 0.15 world units from it,
        // checked to four decimals.
        Assert.Equal(0.15f, Vector2.Distance(Button(Tool.Dig), W(3, 2)), 4);
        // The magnifier is reported shown on the hold and hidden on release, once each.
        Assert.Equal(new[] { true, false }, magnified);

        // The half line is dragged straight from its button, through (4, 2.6) to (5, 3).
        Run("down " + At(Button(Tool.HalfLine)), "drag " + At(W(4, 2.6f)), "drag " + At(W(5, 3)), "up " + At(W(5, 3)));
        Use(Tool.Line, 8, 2, 9, 3);
        Use(Tool.Circle, 11, 4, 12, 4);
        Use(Tool.Point, 2, 8);
        // The level's preset segment comes first, then the four drawn shapes in order.
        Assert.Equal(new[] { "LineSegment", "HalfLine", "Line", "Circle", "Point" }, Shapes());
        var prims = L.Drawing.Primitives;
        Assert.Equal(new[] { new Vector2(3, 2), new Vector2(5, 3) }, Grid(prims[1]));
        Assert.Equal(new[] { new Vector2(11, 4), new Vector2(12, 4) }, Grid(prims[3]));
        // Rays and lines reach on (and lines back) through their colliders; the circle's collider runs round it.
        bool Hits(IPrimitive s, float x, float y) => Physics2D.OverlapCircleAll(W(x, y), 0.01f).Any(c => c.gameObject == ((Component)s).gameObject);
        // The half line from (3, 2) through (5, 3) is hit at (13, 7), five steps of (2, 1) on, but
        // not at (1, 1) behind its start; the line through (8, 2) and (9, 3) is hit back at (6,
        // 0); the circle round (11, 4) through (12, 4) is hit at (11, 5) on its rim, not at its
        // centre.
        Assert.True(Hits(prims[1], 13, 7) && !Hits(prims[1], 1, 1) && Hits(prims[2], 6, 0) && Hits(prims[3], 11, 5) && !Hits(prims[3], 11, 4));
        Assert.True(Hits(prims[4], 2, 8));
        var ray = ((Component)prims[1]).GetComponent<LineRenderer>();
        // The ray's rendered end lies 15 drawn steps past its start, compared after snapping both
        // to the grid.
        Assert.Equal(L.WorldToGrid(W(3, 2) + 15 * (W(5, 3) - W(3, 2))), L.WorldToGrid(L.Drawing.transform.TransformPoint(ray.GetPosition(1))));

        // Undo removes the last shape, the point, leaving four.
        Use(Tool.Undo, 14, 9);
        Assert.Equal(4, prims.Count);
        Tap(W(5, 5));
        // Closing the menu draws nothing and resets the tool to None.
        Run("down " + At(Button(Tool.CloseMenu)), "up " + At(Button(Tool.CloseMenu)));
        Assert.False(DC.IsMenuVisible || DC.IsCrossVisible);
        Assert.Equal(4, prims.Count);
        Assert.Equal(Tool.None, DC.Tool);

        // A destroyed controller no longer answers the level exit.
        var menuShown = new List<bool>();
        Svc<UIService>().onToolMenuVisibilityChange += menuShown.Add;
        Object.Destroy(DC);
        EngineLoop.Frame();
        L.UnloadLevel();
        Assert.Empty(menuShown);
    }

    [Fact] // J6
    public void TheErazerRemovesTouchedShapesAndSwitchesOffWhenNoneAreLeft()
    {
        Level2();
        var button = Svc<UIService>().ErazerButton;
        Assert.True(button.gameObject.activeInHierarchy);
        Use(Tool.Point, 2, 8);
        // Clicking the button arms the eraser, and the press at (6, 6) shows its cursor.
        Run("click ErazerButton", "down " + At(W(6, 6)));
        Assert.Equal(Tool.Erazer, DC.Tool);
        Assert.True(button.State && L.Drawing.transform.Find("ErazerCursor").gameObject.activeSelf);
        // The drag from (6, 6) to (7, 6) crosses the preset segment from (4, 6) to (10, 6), which
        // goes; the point at (2, 8) stays.
        Run("drag " + At(W(7, 6)), "up " + At(W(7, 6)));
        Assert.Equal(new[] { "Point" }, Shapes());
        // Lifting hides the cursor but leaves the button on.
        Assert.True(button.State && !L.Drawing.transform.Find("ErazerCursor").gameObject.activeSelf);
        // Left on when leaving the level (the second exit here), it is off when the level comes back.
        Svc<TransitionService>().Begin("LevelExit");
        Run("wait 3", "click Island2", "wait 10");
        Assert.False(button.State || DC.Tool == Tool.Erazer);
        Run("click ErazerButton");
        // Re-entered, the level holds only its preset segment, so erasing it at (7, 6) leaves no
        // shapes, and the button switches off and hides.
        Tap(W(7, 6));
        Assert.Empty(L.Drawing.Primitives);
        Assert.False(button.State || button.gameObject.activeInHierarchy);
        Assert.Equal(Tool.None, DC.Tool);
    }

    [Fact] // J7
    public void DiggingInWaterBesideAndOnTheTreasure()
    {
        Level2();
        int water = 0;
        L.onTriedToDigInWater += () => water++;
        var content = Svc<UIService>().DiggingScreenContent;
        var bones = content.GetComponent<BoneAnimation>();
        // Grid (1, 1) is water: the event fires once and no digging screen opens.
        Use(Tool.Dig, 1, 1);
        Assert.Equal(1, water);
        Assert.False(content.activeSelf);
        Run("wait 6");
        // Grid (4, 4) digs up trash and leaves the level unfinished and not a replay.
        Use(Tool.Dig, 4, 4);
        Assert.True(content.activeSelf && bones.IsPlaying("Trash"));
        Run("wait 2");
        Assert.False(content.activeSelf || L.CurrentLevelIsReplay || L.LevelGraph.GetNode(2).progression.levelFinished);
        // Grid (7, 4) holds the treasure: the level counts as finished, and the save already lists
        // 1 and 2.
        Use(Tool.Dig, 7, 4);
        Assert.True(content.activeSelf && bones.IsPlaying("LastTreasure"));
        Assert.True(L.LevelGraph.GetNode(2).progression.levelFinished);
        Assert.Contains("\"finishedLevelIds\":[1,2]", Saved());
        Run("wait 2");
        Assert.True(Shown(GameScreenEnum.Item));
        Assert.Contains("Map piece", Build.Named<Transform>("ItemPopup").GetComponentsInChildren<Text>().Select(t => t.text));
        // The item popup waits for confirmation; five more seconds change nothing.
        Run("wait 5");
        Assert.True(Shown(GameScreenEnum.Item) && L.LevelId == 2);
        Run("click ItemConfirm", "wait 15");
        // After confirming, the level is unloaded, LevelId -1, and the map is shown.
        Assert.Equal(-1, L.LevelId);
        Assert.True(Shown(GameScreenEnum.Map) && !Shown(GameScreenEnum.Item) && !Shown(GameScreenEnum.Level));
    }

    [Fact] // J7, the last treasure: it finishes the game
    public void TheLastMainLevelsTreasureRollsTheCreditsThenAsksForARating()
    {
        Level2();
        // With level 3 also finished, level 2's treasure completes the main line: credits first,
        // then the menu with the rating screen.
        L.LevelGraph.SetLevelFinished(3, false);
        Use(Tool.Dig, 7, 4);
        Run("wait 2", "click ItemConfirm", "wait 2");
        Assert.True(Shown(GameScreenEnum.Credits) && !Shown(GameScreenEnum.Level) && !Shown(GameScreenEnum.Rate));
        Run("wait 3");
        Assert.True(Shown(GameScreenEnum.Menu) && Shown(GameScreenEnum.Rate) && !Shown(GameScreenEnum.Credits));
    }

    [Fact] // J8
    public void TappingTheBottleFindsItUnlocksTheSecretLevelAndSaves()
    {
        Level2();
        // The bottle is the level's child "P12_7", standing on grid (12, 7).
        var bottle = L.Level.transform.Find("P12_7").gameObject;
        Tap(W(12, 7));
        // The tap is taken by the bottle, so no ring menu opens.
        Assert.False(bottle.activeSelf || DC.IsMenuVisible);
        Assert.Equal("Bottle", L.FoundItem.Name);
        // The bottle is recorded on level 1's node, and level 3 is unlocked with it.
        Assert.True(L.LevelGraph.GetNode(1).progression.bottleMessageFound && L.LevelGraph.GetNode(3).progression.levelUnlocked);
        Assert.Contains("\"foundBottleIds\":[1]", Saved());
        Assert.True(Shown(GameScreenEnum.Item));
        Assert.Contains("A message in a bottle.", Build.Named<Transform>("ItemPopup").GetComponentsInChildren<Text>().Select(t => t.text));
        Run("click ItemConfirm");
        Assert.False(Shown(GameScreenEnum.Item));
    }

    [Fact] // J9
    public void TheTutorialLetsOnlyItsScriptedActionsPass()
    {
        FirstLevel();
        int failed = 0;
        L.onForcedActionFailed += () => failed++;
        string Step() => L.GetForcedAction()?.actionName;
        bool Animated(string state) => L.Level.forcedActions.animator.GetCurrentAnimatorStateInfo(0).IsName(state);
        Vector2 a = L.Level.transform.Find("P4_3").position, b = L.Level.transform.Find("P10_6").position;
        // Help is suspended during the tutorial, and the first step, Scroll, plays its animation.
        Assert.True(L.HelpScreenSuspended && Step() == "Scroll" && Animated("Scroll"));
        // A tap on point a during the Scroll step fails and opens no menu.
        Tap(a);
        Assert.Equal(1, failed);
        Assert.False(DC.IsMenuVisible);
        Vector2 view = Build.Named<Transform>("InstructionScroll").position;
        // Dragging upward over the instruction scroll passes the Scroll step.
        Run("wait 6", "down " + At(view + new Vector2(0, -0.1f)), "drag " + At(view + new Vector2(0, -0.09f)), "drag " + At(view + new Vector2(0, 0.1f)),
            "up " + At(view + new Vector2(0, 0.1f)));
        Assert.Equal("Menu", Step());
        // Use taps grid (4, 3), which passes the Menu step, then drags the segment to (9, 6)
        // instead of b at (10, 6): the second failure, and nothing is drawn.
        Use(Tool.LineSegment, 4, 3, 9, 6);
        Assert.Equal(2, failed);
        Assert.Empty(L.Drawing.Primitives);
        Assert.True(DC.IsMenuVisible && Step() == "Segment" && Animated("Segment"));
        Run("down " + At(Button(Tool.LineSegment)), "drag " + At(b), "up " + At(b));
        Assert.Equal("Erazer", Step());
        // For the Erazer step the eraser toggle is moved onto the level's ErazerMarker.
        Assert.True(Svc<UIService>().ErazerToggleButtonTransform.position == L.Level.transform.Find("ErazerMarker").position);
        Run("click ErazerButton");
        Assert.Equal("Erase", Step());
        // Tapping the segment's midpoint erases it, which ends the tutorial.
        Tap((a + b) / 2);
        Assert.Empty(L.Drawing.Primitives);
        Assert.False(L.DuringForcedAction || L.HelpScreenSuspended || Svc<UIService>().ErazerButton.State);
        Assert.True(Animated("TutorialEnd"));
        // Only the two wrong actions counted as failures.
        Assert.Equal(2, failed);
    }

    [Fact] // J10
    public void HelpDrawsTheHelpDrawingsOnceRechargedThenLocks()
    {
        Level2();
        var help = Build.Named<Transform>("HelpButton").GetComponent<Button>();
        Assert.True(help.interactable);
        // After a reset and five seconds the button works; one use draws the first help drawing,
        // one segment, and leaves the recharge level at 0.5, checked to one decimal.
        L.ResetHelpScreenRecharge();
        Run("wait 5", "click HelpButton");
        Assert.False(help.interactable);
        Assert.Equal(0.5f, L.HelpScreenRechargeLevel, 1);
        Assert.Equal(new[] { "LineSegment" }, Shapes());
        Run("wait 5");
        Assert.True(help.interactable);
        Run("click HelpButton");
        // The second use replaces it with the next drawings, a circle and a line; the circle's
        // points are (7, 6) and (7, 4).
        Assert.Equal(new[] { "Circle", "Line" }, Shapes());
        Assert.Equal(new[] { new Vector2(7, 6), new Vector2(7, 4) }, Grid(L.Drawing.Primitives[0]));
        Run("wait 11");
        // After all drawings help is locked even though recharged, and the button stays off.
        Assert.True(L.HelpScreenLocked && L.HelpScreenRecharged);
        Assert.False(help.interactable);
        // disableHelpScreen on the level also makes help unusable.
        L.Level.disableHelpScreen = true;
        Assert.False(L.CanUseHelpScreen);
    }

    [Fact] // J11
    public void InstructionsShowTheLevelsBlocksAndHideWhileTheIntroRuns()
    {
        Boot();
        var controller = UnityEngine.Object.FindObjectOfType<InstructionsController>();
        var scroll = Build.Get<ScrollRect>(controller, "instructionScrollRect");
        var shown = new List<bool>();
        var intro = Svc<DialogService>().IntroDialogTracker;
        // Both listeners record whether the scroll is visible as the intro begins and ends: hidden
        // at the start, shown at the end.
        intro.onBeginBlock.AddListener(() => shown.Add(scroll.gameObject.activeSelf));
        intro.onEndBlock.AddListener(() => shown.Add(scroll.gameObject.activeSelf));
        var links = new List<string>();
        Svc<UIService>().onLevelInstructionHyperLink += links.Add;
        Run("click Launch", "wait 12");
        Assert.Equal(new[] { false, true }, shown);
        var texts = scroll.GetComponentsInChildren<HyperText>();
        // One HyperText per instruction block; the second holds the "hint" link.
        Assert.Equal(new[] { "Scroll down to read on. Then tap the flag and draw a line to the palm.",
            "Erase it again, then dig on the island. <a name=\"hint\">Hint?</a>" }, texts.Select(t => t.text));
        // Following the link passes its name to onLevelInstructionHyperLink.
        Run("link hint");
        Assert.Equal(new[] { "hint" }, links);
        // Destroyed, the controller no longer hides the instructions when an intro dialog begins.
        UnityEngine.Object.Destroy(controller.gameObject);
        EngineLoop.Frame();
        intro.onBeginBlock.Invoke();
        Assert.True(scroll.gameObject.activeSelf);
    }

    [Fact]
    public void GridSnappingRoundsByModeAndDraggingSnapsAheadWhenSlowAndHoldsAfterAPause()
    {
        var config = ScriptableObject.CreateInstance<GlobalLevelConfig>();
        // The point (3.4, 2.6) in grid units: default rounding gives (3, 3), Floor (3, 2), Ceil
        // (4, 3), and Transform keeps the fractions.
        var p = config.GridToWorld(new Vector2(3.4f, 2.6f));
        Assert.Equal(new Vector2(3, 3), config.WorldToGrid(p));
        Assert.Equal(new Vector2(3, 2), config.WorldToGrid(p, GlobalLevelConfig.WorldToGridMode.Floor));
        Assert.Equal(new Vector2(4, 3), config.WorldToGrid(p, GlobalLevelConfig.WorldToGridMode.Ceil));
        Assert.True(new Vector2(3.4f, 2.6f) == config.WorldToGrid(p, GlobalLevelConfig.WorldToGridMode.Transform));

        Level2();
        // Each stroke taps (3, y), drags the segment button to (lastDrag, y), then runs the given
        // end commands.
        void Stroke(int y, float lastDrag, params string[] end)
        {
            Tap(W(3, y));
            Run("down " + At(Button(Tool.LineSegment)), "drag " + At(W(lastDrag, y)));
            Run(end);
        }
        // Slowly past 0.4 of a cell: the next grid point in the move's direction; fast: the one behind.
        Stroke(2, 6.2f, "up " + At(W(6.4f, 2)));
        // Here the release jumps from 5 to 6.4 at once, so the end falls back to 6.
        Stroke(4, 5, "up " + At(W(6.4f, 4)));
        // Holding still before lifting: the lift is not taken.
        Stroke(6, 6, "wait 1", "up " + At(W(9, 6)));
        // Skip(1) leaves out the preset segment; the ends are 7, 6 and 6 for rows 2, 4 and 6, the
        // third staying at 6 because the pause drops the lift at 9.
        var ends = L.Drawing.Primitives.Skip(1).Select(s => Grid(s)[1]).ToArray();
        Assert.Equal(new[] { new Vector2(7, 2), new Vector2(6, 4), new Vector2(6, 6) }, ends);
    }

    [Fact]
    public void PrepareLoadLevelTellsInvalidLockedAndAllowedLevels()
    {
        Boot();
        int main = 0, secret = 0;
        L.onMainLevelLocked += () => main++;
        L.onSecretLevelLocked += () => secret++;
        // Id 99 is invalid and raises no event.
        Assert.Equal(LevelService.PrepareLoadLevelResult.Invalid, L.PrepareLoadLevel(99));
        // Each locked level raises both the main and the secret locked event once per call: 3 and
        // then 2 each add one to both counters.
        Assert.Equal(LevelService.PrepareLoadLevelResult.Locked, L.PrepareLoadLevel(3));
        Assert.Equal((1, 1), (main, secret));
        Assert.Equal(LevelService.PrepareLoadLevelResult.Locked, L.PrepareLoadLevel(2));
        Assert.Equal((2, 2), (main, secret));
        // Level 1 is open and raises neither.
        Assert.Equal(LevelService.PrepareLoadLevelResult.Allowed, L.PrepareLoadLevel(1));
        Assert.Equal((2, 2), (main, secret));
    }

    [Fact]
    public void LevelNamesGiveTheirIdBackAndOtherScenesNone()
    {
        var names = ScriptableObject.CreateInstance<LevelNameGenerator>();
        // The id is padded to three digits and given ".unity"; GetId reads an id back only from
        // that full file name.
        Assert.Equal("Level_007.unity", names.GetName(7));
        Assert.Equal(new[] { 7, -1, -1 }, new[] { "Level_007.unity", "Level_007", "Menu" }.Select(names.GetId));
    }

    [Fact]
    public void ForcedActionsMatchKindPointShapeCountAndScrollPosition()
    {
        FirstLevel();
        int failed = 0;
        L.onForcedActionFailed += () => failed++;
        string Step() => L.GetForcedAction()?.actionName;
        Vector2 a = L.Level.transform.Find("P4_3").position, b = L.Level.transform.Find("P10_6").position;
        // A Line whose two points are set in the drawing's local space from world points, standing
        // in for a drawn shape.
        Line Shape(Vector2 from, Vector2 to)
        {
            var s = new GameObject("Shape").AddComponent<Line>();
            s.SetPoint(L.Drawing.GetLocalPoint(from), 0);
            s.SetPoint(L.Drawing.GetLocalPoint(to), 1);
            return s;
        }
        // Scrolling is only probed: short of the mark it neither fails nor advances; past it, it advances.
        Assert.False(L.TryForcedAction(Act.ScrollText, 0.8f));
        // Toggling the menu on during Scroll is the first failure.
        Assert.False(L.TryForcedAction(Act.ToggleMenuOn, a));
        Assert.Equal(("Scroll", 1), (Step(), failed));
        Assert.False(L.TryForcedAction(Act.ScrollText, 0.4f));
        Assert.False(L.TryForcedAction(Act.ToggleMenuOn, b));
        // A point 0.01 off a is still taken; b just before was the second failure.
        Assert.True(L.TryForcedAction(Act.ToggleMenuOn, a + new Vector2(0.01f, 0)));
        Assert.True(L.TryBeginForcedAction(Act.LineSegment));
        // Starting a Circle in the Segment step is the third failure.
        Assert.False(L.TryBeginForcedAction(Act.Circle));
        // The segment from b to a is the fourth failure: its direction must match, a to b.
        Assert.False(L.TryForcedAction(Act.LineSegment, Shape(b, a)));
        Assert.Equal(("Segment", 4), (Step(), failed));
        Assert.True(L.TryForcedAction(Act.LineSegment, Shape(a, b)));
        // The eraser steps follow: switching it on, closing the menu at b, then erasing.
        Assert.True(L.TryForcedAction(Act.BeginErazer, 0f));
        Assert.True(L.TryForcedAction(Act.ToggleMenuOff, b));
        // With two shapes to erase, one UseErazer keeps the step at Erase and the second ends it.
        L.GetForcedAction().shapesToEraze = 2;
        Assert.True(L.TryForcedAction(Act.UseErazer, 0f));
        Assert.Equal("Erase", Step());
        Assert.True(L.TryForcedAction(Act.UseErazer, 0f));
        Assert.True(L.TryForcedAction(Act.EndErazer, 0f));
        Assert.False(L.DuringForcedAction);
        // Once the forced actions are over, any action passes and no failure is counted.
        Assert.True(L.TryForcedAction(Act.Circle, Shape(b, b)) && L.TryForcedAction(Act.Dig, b));
        Assert.Equal(4, failed);
    }
}
