using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GarsaZo.Persistence;
using GarsaZo.ServiceLoader;
using I2.Loc;
using Renravio;
using Renravio.Config;
using Renravio.Levels;
using Renravio.Oogatron;
using Renravio.Services;

// The init scene: one services object (init queue, services in dependency order, registration,
// InitGame once all are initialised) and the config assets with their plainest data.
public static class InitScene
{
    public const string Name = "Init";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    static void BuildScene()
    {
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
            Build.Set(go.AddComponent<AudioService>(), "player", Oogatron(s), "musicMap", Asset<OogatronMusicMap>()),
            dialog,
            trans,
            go.AddComponent<ShopService>(),
        });
        Build.Get<InitEvent>(queue, "singleServiceInitFinished").AddListener(go.AddComponent<RegisterServiceToServiceLocator>().Register);
        queue.AddInitFinishedListener((service, ok) => trans.Begin("InitGame"));
        go.AddComponent<LaunchNeedInitQueue>();
    }

    static SceneLoader Loader(Transform s, string name) => Build.Set(Build.Add<SceneLoader>(name, s), "checkInterval", 0.1f);

    // Oogatron tables: a music and a sound volume, their layers, blank clips and a menu music fader.
    static OogatronPlayer Oogatron(Transform s)
    {
        var clips = Asset<OogatronClipTable>();
        Build.Set(clips.table, "entries", new[]
        {
            new Clips.KeyEntry { clipKey = "EventMusic", audioClip = Build.Silence("EventMusic", 30), layerKey = "Music", playMode = Clips.PlayMode.ContinuousLoop },
            new Clips.KeyEntry { clipKey = "MenuTheme", audioClip = Build.Silence("MenuTheme", 30), layerKey = "Music", playMode = Clips.PlayMode.ContinuousLoop },
        });
        var layers = Asset<OogatronLayerTable>();
        Build.Set(layers.table, "entries", new[]
        {
            new Layers.KeyEntry { layerKey = "Music", volumeKey = "Music" },
            new Layers.KeyEntry { layerKey = "Sound", volumeKey = "Sound" },
            new Layers.KeyEntry { layerKey = "Speech", volumeKey = "Sound" },
        });
        var volumes = Asset<OogatronVolumeTable>();
        Build.Set(volumes.table, "entries", new[] { new Volumes.KeyEntry { volumeKey = "Music" }, new Volumes.KeyEntry { volumeKey = "Sound" } });
        var faders = Asset<OogatronFaderTable>();
        Build.Set(faders.table, "entries", new[] { new Faders.KeyEntry { faderKey = "MenuMusic", fadeType = Faders.FadeType.FadeInClip, fadeClipKey = "MenuTheme", fadeLayerKey = "Music" } });

        var player = Build.Add<OogatronPlayer>("Oogatron", s);
        var db = Build.Get<Database>(player, "database");
        db.clipTable = clips;
        db.layerTable = layers;
        db.volumeTable = volumes;
        db.faderTable = faders;
        return Build.Set(player, "soundVolumeKey", "Sound", "musicVolumeKey", "Music", "speechLayerKey", "Speech",
            "eventMusicClipKey", "EventMusic", "eventMusicSyncLayerKey", "Music");
    }
}
