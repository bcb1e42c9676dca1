/*
 * Drives the game through its start with scripted input (Menu, Run, Boot) and checks the map:
 * which islands exist after scrolling, how finishing level 1 lifts island 2's cloud, grows the
 * line, moves the ship and saves, and how locked and unlocked islands react to clicks. Later tests
 * build the map content directly through Content() and check island modes, line visibility and
 * pooling, rect culling, transitions and the screen stack on their own. Tests reach services
 * through Svc, and several call ProgressionChanges.Reset before a progression change shows on the
 * map.
 */
using System;
using System.IO;
using System.Linq;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Levels;
using Renravio.Map;
using Renravio.Services;
using Renravio.Transitions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace CoreTests
{
    // J12, J13, J3 and J4's island click through the start (GameHost Boot/Execute), and the rules they
    // rest on: island modes, line visibility, culling, the screen stack.
    public class MapTests : World
    {
        /// <summary>
        /// Looked up in the scene on every use, so after a reboot it finds the new visualizer
        /// rather than a stale one.
        /// </summary>
        static IslandVisualizer Map => Object.FindObjectOfType<IslandVisualizer>();
        /// <summary>
        /// The LineId is built as (to, from), so Dots(p, 1, 2) asks for LineId(2, 1). It gives -1
        /// when no line object exists and 0 when a line exists with no segments yet, so the two
        /// cases stay apart.
        /// </summary>
        static int Dots(Plotter p, int from, int to) => p.GetLine(new LineId(to, from))?.GetComponentsInChildren<PlotterSegment>().Length ?? -1;

        // Level 1 entered from the map, finished by the calls a found treasure makes, then left by its quit popup.
        static void FinishLevel1()
        {
            // The graph is copied into the savegame before the persistence service writes its
            // file, so the saved file holds the finished level.
            Run("click Island1", "wait 3");
            var graph = Svc<LevelService>().LevelGraph;
            graph.SetLevelFinished(1, true);
            graph.WriteToSavegame();
            Svc<PersistenceService>().WriteSavegame();
            Run("click QuitLevel", "click QuitYes");
        }

        [Fact]
        public void J12_ScrollingCullsAndAFinishedLevelLiftsTheCloudGrowsTheLineAndMovesTheShip()
        {
            Menu("click Play", "wait 3");
            var map = Map;
            var plotter = map.GetComponent<Plotter>();
            Assert.NotNull(map.GetIslandVisuals(1));
            Assert.Null(map.GetIslandVisuals(3));
            // A press, a one-pixel drag, then a 600-pixel drag upward, which scrolls island 1 out
            // of view and island 3 into it.
            Run("down 500 300", "drag 500 299", "drag 500 -300", "up 500 -300");
            Assert.Null(map.GetIslandVisuals(1));
            Assert.True(map.GetIslandVisuals(3).cloudOverlay.activeSelf);

            FinishLevel1();
            // The cloud animation, the line growth and the sound only last a while, so each
            // frame's sample is latched with |= or Math.Min. fewest starts at 99, above the 28
            // segments a full line has.
            bool cloud = false, sound = false;
            int fewest = 99;
            for (int i = 0; i < 300; i++)
            {
                EngineLoop.Frame();
                var two = map.GetIslandVisuals(2);
                // two is null on frames where island 2 is not visible, which the first operand
                // checks before the overlay is read.
                cloud |= two && two.cloudOverlay.activeSelf && two.islandVisualsAnimator.GetCurrentAnimatorStateInfo(0).IsName("CloudDisappearsState");
                // Segments are only counted while the map screen is shown and the line exists, so
                // an absent line's -1 never lowers fewest.
                if (Shown(GameScreenEnum.Map) && Dots(plotter, 1, 2) >= 0) fewest = Math.Min(fewest, Dots(plotter, 1, 2));
                sound |= Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip.name == "MapLine");
            }
            Assert.True(cloud && sound);
            Assert.False(map.GetIslandVisuals(2).cloudOverlay.activeSelf);
            // The line must have started empty and grown to its full 28 segments, not appeared
            // complete.
            Assert.Equal((0, 28), (fewest, Dots(plotter, 1, 2)));
            Assert.Equal(Svc<LevelService>().LevelGraph.GetNode(2).ShipPivot, map.Ship.RectTransform.anchoredPosition);
            Assert.Contains("\"shipLevelId\": 2", File.ReadAllText(Path.Combine(Dir, "SaveGames", "savegame.json")));

            // a cheat clears islands and lines
            Svc<LevelService>().ApplyCheat(LevelGraph.Cheat.FinishAllNormalLevels, false);
            // After the cheat, island 2's visuals are gone and Dots reports no line object at all.
            Assert.Null(map.GetIslandVisuals(2));
            Assert.Equal(-1, Dots(plotter, 1, 2));
        }

        [Fact]
        public void J3_AFinishedLevelUnlocksTheNextIsSavedAndReadBackWithTheSecretLevelReminder()
        {
            Menu("click Play", "wait 3");
            FinishLevel1();
            Run("wait 4");
            var graph = Svc<LevelService>().LevelGraph;
            Assert.Equal((true, true, false), (graph.GetNode(1).progression.levelFinished, graph.GetNode(2).progression.levelUnlocked, graph.GetNode(3).progression.levelUnlocked));

            // Boot restarts the host, so everything asserted next has to come back from the save
            // file.
            Boot();
            Run("click Launch", "wait 1");
            int reminders = 0;
            // The listener is added before Play so that a reminder raised while entering the map
            // is counted.
            Svc<TransitionService>().EndMapEnter.Events[EndMapEnter.Event.SecretLevelReminder].AddListener(() => reminders++);
            Run("click Play", "wait 5");
            graph = Svc<LevelService>().LevelGraph;
            // Level 1 counts as the one finished main-line level and level 2 as the one
            // unfinished, and the secret level reminder is raised exactly once.
            Assert.Equal((1, 1, 1), (graph.FinishedMainLineLevels, graph.UnfinishedMainLineLevels, reminders));
            Assert.True(Object.FindObjectsOfType<LevelButton>().Single(b => b.name == "Island2").interactable);
            Assert.False(Svc<UIService>().IsInputBlocking);
        }

        [Fact]
        public void J4_ClickingALockedIslandRaisesTheLockedEventsAndAnUnlockedOneEntersItsLevel()
        {
            Menu("click Play", "wait 3");
            var levels = Svc<LevelService>();
            int main = 0, secret = 0;
            levels.onMainLevelLocked += () => main++;
            levels.onSecretLevelLocked += () => secret++;
            Run("click Island3");
            // Clicking locked island 3 raises the main and the secret locked events once each, and
            // LevelId stays -1 because no level is entered.
            Assert.Equal((1, 1, -1), (main, secret, levels.LevelId));
            Run("wait 3", "click Island1", "wait 3");
            Assert.Equal(1, levels.LevelId);
            Assert.True(Shown(GameScreenEnum.Level) && !Shown(GameScreenEnum.Map));
            Assert.True(SceneManager.GetSceneByName(LevelScenes.SceneName(1)).IsValid());
        }

        [Fact]
        public void J13_MenuFlowsAndTheBackKey()
        {
            // Escape on the settings screen goes back to the menu instead of asking to quit.
            Menu("click OpenSettings", "key Escape");
            Assert.True(Shown(GameScreenEnum.Menu) && !Shown(GameScreenEnum.Settings) && !EngineLoop.QuitRequested);

            // The credits replace settings while they run, and settings come back on their own
            // after they finish.
            Run("click OpenSettings", "click ReplayCredits", "wait 1");
            Assert.True(Shown(GameScreenEnum.Credits) && !Shown(GameScreenEnum.Settings));
            Run("wait 3");
            Assert.True(Shown(GameScreenEnum.Settings) && !Shown(GameScreenEnum.Credits));

            Run("click ReplayIntro", "wait 2");
            // Replaying the intro unloads the menu scene; once the intro ends, settings show
            // without the menu until Escape.
            Assert.True(Shown(GameScreenEnum.Intro) && !SceneManager.GetSceneByName(MenuScene.Name).IsValid());
            Run("wait 4");
            Assert.True(Shown(GameScreenEnum.Settings) && !Shown(GameScreenEnum.Menu));
            Run("key Escape");
            Assert.True(Shown(GameScreenEnum.Menu) && !Shown(GameScreenEnum.Settings));

            Run("click Play", "wait 3");
            // Entering the map unloads the menu scene and loads the map's levels scene; Escape
            // from the map unloads the map scene again.
            Assert.True(Shown(GameScreenEnum.Map) && !SceneManager.GetSceneByName(MenuScene.Name).IsValid() && SceneManager.GetSceneByName(MapContent.LevelsName).IsValid());
            Run("key Escape", "wait 2");
            Assert.True(Shown(GameScreenEnum.Menu) && !SceneManager.GetSceneByName(MapContent.Name).IsValid());
            Assert.False(GameHost.Execute("key Escape"));
        }

        [Fact]
        public void EndingATransitionStopsItsWorkAndReportsTheEnd()
        {
            var t = new GameObject().AddComponent<EventCoroutine>();
            int steps = 0, ends = 0;
            t.onEnd.AddListener(() => ends++);
            System.Collections.IEnumerator Work() { while (true) { steps++; yield return null; } }
            // One frame runs the work once; after End the next frame adds no step, onEnd has fired
            // once and IsRunning is false.
            Assert.True(t.Begin(Work()));
            EngineLoop.Frame();
            Assert.True(t.End());
            int stepsAtEnd = steps;
            EngineLoop.Frame();
            Assert.Equal((stepsAtEnd, 1, false), (steps, ends, t.IsRunning));
        }

        // The map content as the start makes it, with a level service holding its graph.
        static (IslandVisualizer, Plotter, LevelGraph) Content()
        {
            // The graph is filled from the prefab's content, and the registered LevelService holds
            // the same graph, before its progression is reset and the prefab is instantiated. Init
            // is then called on both components of the copy.
            var graph = ScriptableObject.CreateInstance<LevelGraph>();
            var prefab = MapContent.MakePrefab(Build.PrefabHolder("Prefabs"));
            Build.Set(prefab.GetComponent<LevelGraphContent>(), "levelGraph", graph).FillLevelGraph();
            ServiceLocator.Instance.Register(Build.Set(new GameObject("Services").AddComponent<LevelService>(), "levelGraph", graph));
            graph.ResetProgression(true);
            var map = Object.Instantiate(prefab);
            var v = map.GetComponent<IslandVisualizer>();
            var p = map.GetComponent<Plotter>();
            v.Init();
            p.Init();
            return (v, p, graph);
        }

        [Fact]
        public void IslandModesFollowProgression()
        {
            var (v, _, g) = Content();
            // All three islands are made to appear first, so each has visuals no matter where the
            // view is.
            foreach (var id in new[] { 1, 2, 3 }) v.OnRectAppeared(null, id);
            // Each island is updated before its overlays are read. The first active overlay wins,
            // in the order cloud, bottle, piece.
            string Modes() => string.Join(",", new[] { 1, 2, 3 }.Select(id =>
            {
                v.UpdateIsland(id);
                var i = v.GetIslandVisuals(id);
                return i.cloudOverlay.activeSelf ? "cloud" : i.bottleOverlay.activeSelf ? "bottle" : i.mapPieceOverlay.activeSelf ? "piece" : "normal";
            }));
            Assert.Equal("normal,cloud,cloud", Modes());
            g.SetLevelFinished(1, true);
            // Finishing level 1 shows its bottle, but island 2 keeps its cloud until
            // ProgressionChanges.Reset is called. Finding the bottle then clears island 1's bottle
            // and island 3's cloud, and finishing 3 shows its map piece.
            Assert.Equal("bottle,cloud,cloud", Modes());
            ProgressionChanges.Reset();
            Assert.Equal("bottle,normal,cloud", Modes());
            g.SetBottleFound(1, true);
            Assert.Equal("normal,normal,normal", Modes());
            g.SetLevelFinished(3, true);
            Assert.Equal("normal,normal,piece", Modes());
        }

        [Fact]
        public void LinesShowBetweenUnlockedIslandsHideWhilePendingAndLeaveWithTheirLastIsland()
        {
            var (_, p, g) = Content();
            p.OnRectAppeared(null, 1);
            p.OnRectAppeared(null, 2);
            LineId main = new LineId(2, 1), secret = new LineId(3, 1);
            // Both lines exist with no segments while their islands are visible; the main line's
            // visibility is 0.
            Assert.Equal((0f, 0, 0), (p.GetLineVisibility(main), Dots(p, 1, 2), Dots(p, 1, 3)));
            g.SetLevelFinished(1, true);
            // Finishing level 1 leaves the line hidden until ProgressionChanges.Reset and
            // UpdateLine run; then the main line is fully shown with 28 segments while the secret
            // one stays at 0.
            Assert.Equal(0f, p.GetLineVisibility(main));
            ProgressionChanges.Reset();
            p.UpdateLine(main);
            Assert.Equal((1f, 28, 0f), (p.GetLineVisibility(main), Dots(p, 1, 2), p.GetLineVisibility(secret)));
            // A line stays while either of its islands is visible: hiding island 1 removes 1 to 3,
            // whose other end never appeared, but keeps 1 to 2 until island 2 goes too.
            p.OnRectDisappeared(null, 1);
            Assert.Equal((28, -1), (Dots(p, 1, 2), Dots(p, 1, 3)));
            p.OnRectDisappeared(null, 2);
            Assert.Equal(-1, Dots(p, 1, 2));

            // With room for one line, the 1 to 2 line takes the only slot and 1 to 3 gets none.
            Build.Set(p, "maxLineCount", 1).Init();
            p.OnRectAppeared(null, 1); // the second line finds the pool full
            Assert.Equal((28, -1), (Dots(p, 1, 2), Dots(p, 1, 3)));
        }

        [Fact]
        public void CullingReportsRectsEnteringAndLeavingTheView()
        {
            // Three 0.1 by 0.1 rects: 1 at (0.2, 0.1), 3 at (0.7, 0.45), 2 at (0.2, 0.8). The view
            // is 0.5 wide and 0.4 tall.
            var rects = new SortedRects(3);
            rects.Add(new Rect(0.2f, 0.1f, 0.1f, 0.1f), 1);
            rects.Add(new Rect(0.7f, 0.45f, 0.1f, 0.1f), 3);
            rects.Add(new Rect(0.2f, 0.8f, 0.1f, 0.1f), 2);
            rects.Sort();
            var c = new RectCulling(rects, 3, RectCulling.PhaseAxis.Auto);
            string View(float x, float y)
            {
                c.Update(new Rect(x, y, 0.5f, 0.4f));
                return string.Concat(c.IterAppearedRects().OrderBy(i => i)) + "/" + string.Concat(c.IterDisappearedRects().OrderBy(i => i));
            }
            // View(0, 0) spans y 0 to 0.4 and holds rect 1; at y 0.3 the view spans 0.3 to 0.7 so
            // rect 1 leaves, and moving x to 0.5 brings in rect 3 at x 0.7.
            Assert.Equal("1/", View(0, 0));
            Assert.Equal("/", View(0, 0.05f));
            Assert.Equal("/1", View(0, 0.3f));
            Assert.Equal("3/", View(0.5f, 0.3f));
            // At y 0.6 the view spans x 0 to 0.5 and y 0.6 to 1.0, so rect 2 enters and rect 3, at
            // x 0.7, leaves.
            Assert.Equal("2/3", View(0, 0.6f));
            Assert.Equal("/2", View(0, 1f)); // above every rect on the first axis (y)
            Assert.Equal("/", View(0, -0.5f)); // below every rect on it
        }

        [Fact]
        public void ScreenStackPushPopSwapShowSingleAndDeregisterByScene()
        {
            GameHost.Boot();
            Run("wait 1");
            var s = Svc<GameScreenService>();
            // The Stack scene holds a group and screens A, B and C under it. It is loaded
            // additively and one frame runs before the service is used.
            SceneManager.RegisterScene("Stack", () =>
            {
                var group = Build.Set(Ui<GameScreenGroup>("StackGroup"), "groupName", "Stack");
                foreach (var n in "ABC") Build.Set(Ui<GameScreen>(n.ToString(), group.transform), "groupName", "Stack");
            });
            SceneManager.LoadScene("Stack", LoadSceneMode.Additive);
            EngineLoop.Frame();
            // Lists the enabled screens in the order A, B, C, then the group's top screen after
            // the slash.
            string State() => string.Concat("ABC".Where(n => s[n.ToString()].IsScreenEnabled)) + "/" + s.GetTopScreen(s.GetGroup("Stack"))?.ScreenName;
            foreach (var n in "ABC") s.PushScreen(n.ToString());
            Assert.Equal("ABC/C", State());
            Assert.True(s.PopTopScreen("Stack"));
            Assert.Equal("AB/B", State());
            s.PushScreen("C");
            // Popping B from the middle leaves A and C, with C still on top.
            s.PopScreen("B");
            Assert.Equal("AC/C", State());
            s.SwapScreen("C", "B");
            Assert.Equal("AB/B", State());
            // Pushing the already enabled A moves it to the top without another entry.
            s.PushScreen("A");
            Assert.Equal("AB/A", State());
            s.ShowSingleScreen("C");
            Assert.Equal("C/C", State());
            Assert.True(s.PopAllScreens("Stack"));
            Assert.Equal("/", State());
            // With the stack empty, both pops return false.
            Assert.False(s.PopAllScreens("Stack") || s.PopTopScreen("Stack"));
            s.PushScreen("A");
            // All three screens of the Stack scene are deregistered, but their objects stay under
            // the group, and the Loading screen from another scene stays registered.
            Assert.Equal(3, s.DeregisterScreensFromScene(SceneManager.GetSceneByName("Stack")));
            Assert.True(s["A"] == null && s.GetGroup("Stack").transform.childCount == 3);
            Assert.NotNull(s[GameScreenEnum.Loading]);
        }
    }
}
