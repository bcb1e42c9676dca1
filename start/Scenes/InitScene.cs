/*
 * Builds the init scene in code when SceneManager asks for it under the name Init. BuildScene
 * first makes the in-memory config assets and the map content prefab, and adds the English terms
 * that other scenes translate. It then puts every service on one Services object, with their
 * helper objects as children. The queue receives the services as a list and registers each one as
 * it finishes. LaunchNeedInitQueue is added only after all of that is wired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GarsaZo.Persistence;
using GarsaZo.ServiceLoader;
using I2.Loc;
using Renravio;
using Renravio.Config;
using Renravio.Levels;
using Renravio.Services;

// The init scene: one services object (init queue, services in dependency order, registration,
// InitGame once all are initialised) and the config assets with their plainest data.
public static class InitScene
{
    public const string Name = "Init";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    /// <summary>
    /// Each call makes a new in-memory instance, so a shared asset such as the level graph has to
    /// be passed around through its variable.
    /// </summary>
    static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    static void BuildScene()
    {
        // Maps each scene role to the Name constant that its scene class registers. The level
        // scene is MapContent's LevelsName, whose registered builder adds nothing.
        var config = Asset<GameScreenConfig>();
        config.globalScene = GlobalScene.Name;
        config.levelFrame = LevelFrameScene.Name;
        config.introScene = IntroScene.Name;
        config.menuScene = MenuScene.Name;
        config.mapScene = MapContent.Name;
        config.levelScene = MapContent.LevelsName;
        var names = Asset<LevelNameGenerator>();
        names.postfix = "";

        // The level graph as the editor baked it from the map content.
        var graph = Asset<LevelGraph>();
        // This also sets MapContent.Prefab, which the map scene hands to OverviewMapController, so
        // it has to run before that scene is built. The graph given to LevelGraphContent is the
        // same instance LevelService gets below.
        var map = MapContent.MakePrefab(Build.PrefabHolder("Prefabs"));
        Build.Set(map.GetComponent<LevelGraphContent>(), "levelGraph", graph).FillLevelGraph();

        LocalizationManager.AddTerm("English", "Loading/Text", "Loading ...");
        LocalizationManager.AddTerm("English", "Launch/Tap", "Tap to start");
        LocalizationManager.AddTerm("English", "Menu/Title", "Menu");

        var go = new GameObject("Services");
        var s = go.transform;
        var queue = go.AddComponent<NeedInitServiceQueue>();
        var trans = Build.Set(go.AddComponent<TransitionService>(), "sceneLoader", Loader(s, "TransitionSceneLoader"), "config", config);
        var dialog = go.AddComponent<DialogService>();
        dialog.introDialogTracker = Build.Add<FungusBlockTracker>("IntroDialogTracker", s);
        dialog.outroDialogTracker = Build.Add<FungusBlockTracker>("OutroDialogTracker", s);
        dialog.levelDialogTracker = Build.Add<FungusBlockTracker>("LevelDialogTracker", s);
        dialog.globalDialogTracker = Build.Add<FungusBlockTracker>("GlobalDialogTracker", s);
        // With all four app-folder flags false, saves and settings go only through the user-folder
        // persister, as .json files under SaveGames/.
        Build.Set(queue, "services", new List<AbstractNeedInitService>
        {
            Build.Set(go.AddComponent<PersistenceService>(), "readSavegameFromAppFolder", false, "readSettingsFromAppFolder", false,
                "writeSavegameToAppFolder", false, "writeSettingsToAppFolder", false,
                "userFolderPersister", Build.Set(Build.Add<EachKeyOneFilePersister>("UserFolderPersister", s), "relativePath", "SaveGames/", "fileEnding", ".json"),
                "appFolderPersister", Build.Add<AssetPersister>("AppFolderPersister", s)),
            go.AddComponent<LocalizationService>(),
            go.AddComponent<UIService>(),
            Build.Set(go.AddComponent<GameScreenService>(), "disabledScreens", Build.Add<RectTransform>("DisabledScreens", s),
                "deregisteredScreens", Build.Add<RectTransform>("DeregisteredScreens", s)),
            Build.Set(go.AddComponent<LevelService>(), "levelConfig", Asset<GlobalLevelConfig>(), "levelGraph", graph, "levelNameGenerator", names,
                "sceneLoader", Loader(s, "LevelSceneLoader"), "levelIslandContainerName", LevelScenes.IslandContainer),
            AudioContent.Service(go),
            dialog,
            trans,
            go.AddComponent<ShopService>(),
        });
        // Registering on each single finish lets scenes built later, such as GlobalScene and
        // LevelFrameScene, fetch their services from the ServiceLocator.
        Build.Get<InitEvent>(queue, "singleServiceInitFinished").AddListener(go.AddComponent<RegisterServiceToServiceLocator>().Register);
        queue.AddInitFinishedListener((service, ok) => trans.Begin("InitGame"));
        SettingsAndShop.Init(go);
        UiParts.Init();
        go.AddComponent<LaunchNeedInitQueue>();
    }

    static SceneLoader Loader(Transform s, string name) => Build.Set(Build.Add<SceneLoader>(name, s), "checkInterval", 0.1f);
}
