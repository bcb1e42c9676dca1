/*
 * Boots the game through its own start scenes with GameHost.Boot and typed commands, inside a save
 * folder that belongs to this test. The first test checks the order in which services are
 * registered and the first-start path from the launch screen through the intro into the first
 * level. It then boots again and checks that this second start leads to the menu. The second test
 * writes settings and savegame data, reads them back on a fresh boot, and shows that an emptied
 * settings file counts as a first start again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Services;
using UnityEngine.SceneManagement;
using Xunit;

// J1 and J2 through the start's own scenes: GameHost.Boot and typed commands, in a temp save folder.
public class StartTests : World
{
    [Fact]
    public void FirstStartReachesTheFirstLevelAndALaterStartTheMenu()
    {
        Boot();
        var names = new[] { "PersistenceService", "LocalizationService", "UIService", "GameScreenService", "LevelService",
            "AudioService", "DialogService", "TransitionService", "InAppPurchaseService" };
        // Each service must sit in the locator at the index of its position in names:
        // PersistenceService at 0, InAppPurchaseService at 8.
        Assert.Equal(Enumerable.Range(0, names.Length), names.Select(ServiceLocator.Instance.GetServiceIndex));
        // The first boot clears IsFirstStartup and saves it right away, so settings.json already
        // contains "firstStartup": false.
        Assert.False(Svc<PersistenceService>().Settings.IsFirstStartup);
        Assert.Contains("\"firstStartup\": false", File.ReadAllText(Path.Combine(Dir, "SaveGames", "settings.json")));
        Assert.True(Shown(GameScreenEnum.Launch));
        Assert.True(SceneManager.GetSceneByName(IntroScene.Name).IsValid());

        var graph = Svc<LevelService>().LevelGraph;
        // Expected graph: levels 1 and 2 in main order, level 3 unordered, level 1 leading to 2
        // and 3, and bottle 3 in level 1.
        Assert.Equal(new[] { 1, 2 }, graph.NodeOrder);
        Assert.Equal(new[] { 3 }, graph.UnorderedNodes);
        Assert.Equal(new[] { 2, 3 }, graph.GetNode(1).nextNodes);
        Assert.Equal(3, graph.BottleIdDict[1]);

        GameHost.Execute("click Launch");
        GameHost.Execute("wait 1");
        Assert.True(Shown(GameScreenEnum.Intro));
        // The ten-second wait covers the intro. Afterwards the first main-line level is loaded and
        // the intro scene is gone.
        GameHost.Execute("wait 10");
        var levels = Svc<LevelService>();
        Assert.Equal(graph.FirstMainLineLevel, levels.LevelId);
        Assert.False(SceneManager.GetSceneByName(IntroScene.Name).IsValid());
        // Each tool button is active exactly when the level allows its tool, and at least one is
        // hidden, so the check is not passed by all-visible buttons.
        Assert.All(levels.Drawing.ToolButtons, b => Assert.Equal(levels.Level.IsToolAllowed(b.tool), b.gameObject.activeSelf));
        Assert.Contains(levels.Drawing.ToolButtons, b => !b.gameObject.activeSelf);
        Assert.True(Shown(GameScreenEnum.Level) && Shown(GameScreenEnum.UITools));
        Assert.False(Shown(GameScreenEnum.Loading) || Shown(GameScreenEnum.Intro));
        Assert.False(Svc<UIService>().IsInputBlocking);

        // Dir is set only in the constructor, so this boot reads the saved settings where
        // firstStartup is false and opens the menu scene. The menu screen appears only after
        // Launch is clicked.
        Boot();
        Assert.True(SceneManager.GetSceneByName(MenuScene.Name).IsValid());
        Assert.False(Shown(GameScreenEnum.Menu));
        GameHost.Execute("click Launch");
        GameHost.Execute("wait 1");
        Assert.True(Shown(GameScreenEnum.Menu));
        Assert.False(Shown(GameScreenEnum.Launch) || Svc<UIService>().IsInputBlocking);
    }

    [Fact]
    public void SavegameAndSettingsAreReadBack()
    {
        Boot();
        var p = Svc<PersistenceService>();
        Assert.Equal(0.5f, p.Settings.musicVolume);
        p.Settings.musicVolume = 0.2f;
        p.Savegame.finishedLevelIds = new List<int> { 1 };
        p.Savegame.foundBottleIds = new List<int> { 1 };
        // Write saves both objects; the next Boot has to load them from disk.
        p.Write();

        Boot();
        p = Svc<PersistenceService>();
        Assert.Equal(0.2f, p.Settings.musicVolume);
        Assert.Equal(new[] { 1 }, p.Savegame.finishedLevelIds);
        var graph = Svc<LevelService>().LevelGraph;
        // Level 1 was saved as finished, so both of its next nodes, 2 and 3, must come back
        // unlocked.
        Assert.True(graph.GetNode(2).progression.levelUnlocked && graph.GetNode(3).progression.levelUnlocked);
        Assert.True(SceneManager.GetSceneByName(MenuScene.Name).IsValid());

        // An empty settings file gives the defaults: a first start again.
        File.WriteAllText(Path.Combine(Dir, "SaveGames", "settings.json"), "");
        Boot();
        Assert.Equal(0.5f, Svc<PersistenceService>().Settings.musicVolume);
        // The defaults count as a first start, so the intro scene loads instead of the menu.
        Assert.True(SceneManager.GetSceneByName(IntroScene.Name).IsValid());
    }
}
