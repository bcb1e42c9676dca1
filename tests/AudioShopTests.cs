/*
 * Tests the audio player, level-music map, message popups and shop on objects built inside each
 * test, then drives the whole game from its start and checks layers, sliders, popups and the save
 * files it writes. The audio tests share one setup: Oog fills an OogatronPlayer's database with
 * clip, layer, volume and fader tables made by Asset from C and F entries. Src turns a layer key
 * into that layer's AudioSource, and every play mode and fader is observed on that source. The
 * game tests start from Boot or Menu, send commands through Run and let time pass with its wait
 * steps, and Layer reads the booted AudioService's layers the same way Src does.
 */
using System;
using System.IO;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Levels;
using Renravio.Oogatron;
using Renravio.Services;
using Renravio.UI;
using Renravio.UI.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using MT = Renravio.UI.Controllers.MessageController.MessageType;

// J14, J15, J19 and J20 through the start (GameHost Boot/Execute), and the rules they rest on:
// Oogatron play modes, faders and volumes, the level-music map, message popups, the shop per platform.
public class AudioShopTests : World
{
    /// <summary>
    /// Takes the entries as object, so one helper fills the clip, layer, volume and fader tables,
    /// each given an array of its own entry type.
    /// </summary>
    static T Asset<T>(object entries) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        Build.Set(Build.Get<object>(a, "table"), "entries", entries);
        return a;
    }
    /// <summary>
    /// The silent clip carries the key as its name, which the tests later compare with clip.name.
    /// Its length in seconds decides when a non-looping play ends; for example, con lasts 2 s.
    /// </summary>
    static Clips.KeyEntry C(string key, float len, string layer, Clips.PlayMode mode) =>
        new Clips.KeyEntry { clipKey = key, audioClip = Build.Silence(key, len), layerKey = layer, playMode = mode };
    /// <summary>
    /// Empty strings stand for "no clip" or "no layer". FaderTypes relies on them to build faders
    /// that must change nothing.
    /// </summary>
    static Faders.KeyEntry F(string key, Faders.FadeType type, string clip = "", string layer = "", string cross = "") =>
        new Faders.KeyEntry { faderKey = key, fadeType = type, fadeClipKey = clip, fadeLayerKey = layer, crossFadeLayerKey = cross };

    // Layer S plays at the sound volume, M and L at the music volume.
    static OogatronPlayer Oog(params Faders.KeyEntry[] faders)
    {
        var p = new GameObject("Oog").AddComponent<OogatronPlayer>();
        var db = Build.Get<Database>(p, "database");
        // Six clips with one per play mode: exc and add share layer S, con and con2 share M, and
        // exl and col share L, so each pair meets on a single source.
        db.clipTable = Asset<OogatronClipTable>(new[] { C("exc", 1, "S", Clips.PlayMode.Exclusive), C("add", 3, "S", Clips.PlayMode.Additive),
            C("con", 2, "M", Clips.PlayMode.Continuous), C("con2", 2, "M", Clips.PlayMode.Continuous),
            C("exl", 1, "L", Clips.PlayMode.ExclusiveLoop), C("col", 1, "L", Clips.PlayMode.ContinuousLoop) });
        db.layerTable = Asset<OogatronLayerTable>(new[] { new Layers.KeyEntry { layerKey = "S", volumeKey = "Sound" },
            new Layers.KeyEntry { layerKey = "M", volumeKey = "Music" }, new Layers.KeyEntry { layerKey = "L", volumeKey = "Music" } });
        db.volumeTable = Asset<OogatronVolumeTable>(new[] { new Volumes.KeyEntry { volumeKey = "Sound" }, new Volumes.KeyEntry { volumeKey = "Music" } });
        db.faderTable = Asset<OogatronFaderTable>(faders);
        // The keys name the tables' own entries. Speech goes on S, and the event music is con
        // synced on M.
        Build.Set(p, "soundVolumeKey", "Sound", "musicVolumeKey", "Music", "speechLayerKey", "S", "eventMusicClipKey", "con", "eventMusicSyncLayerKey", "M");
        // Init runs only after every table and key is in place. FaderTypes changes two keys later
        // and calls it again.
        p.Init();
        return p;
    }
    /// <summary>
    /// Each layer has its own AudioSource, reached through the layer's index in the database.
    /// </summary>
    static AudioSource Src(OogatronPlayer p, string layer)
    {
        var db = Build.Get<Database>(p, "database");
        return db.layerIndexTable[db.GetIndex(TableIndex.LayerTable, layer)].audioSource;
    }

    [Fact]
    public void PlayModes_RestartOrKeepTheLayerSource_AndVolumesReachTheirGroup()
    {
        var p = Oog();
        AudioSource s = Src(p, "S"), m = Src(p, "M"), l = Src(p, "L");
        // Sound reaches only S, while music reaches both M and L because both layers use the Music
        // volume key.
        p.SetSoundVolume(0.2f);
        p.SetMusicVolume(0.7f);
        Assert.Equal(new[] { 0.2f, 0.7f, 0.7f }, new[] { s.volume, m.volume, l.volume });

        // Exclusive: replaying the same clip restarts it, so 0.5 s in, the time drops back to 0.
        p.Play("exc");
        EngineLoop.RunFor(0.5f);
        p.Play("exc");
        Assert.True(s.isPlaying && !s.loop && s.time == 0 && s.volume == 0.2f);
        EngineLoop.RunFor(0.5f);
        // Additive does not reset the source, whose time still shows the 0.5 s the restarted exc
        // has run. After 1.5 s more, which is past the end of the 1 s exc, the source still plays
        // because of the 3 s add.
        p.Play("add");
        Assert.InRange(s.time, 0.45f, 0.55f);
        EngineLoop.RunFor(1.5f);
        Assert.True(s.isPlaying);
        p.Stop("add");
        Assert.False(s.isPlaying);

        // Continuous: replaying the running clip keeps its position of about 0.5 s. A different
        // clip on the layer replaces it from 0 without looping, and since con2 lasts 2 s, the
        // source is silent 2.1 s later.
        p.Play("con");
        EngineLoop.RunFor(0.5f);
        p.Play("con");
        Assert.InRange(m.time, 0.45f, 0.55f);
        p.Play("con2");
        Assert.True(m.isPlaying && m.time == 0 && m.clip.name == "con2" && !m.loop && m.volume == 0.7f);
        EngineLoop.RunFor(2.1f);
        Assert.False(m.isPlaying);

        // ExclusiveLoop restarts a replayed clip at 0. ContinuousLoop keeps running, so after 1.5
        // s of a 1 s loop a replay finds the time at 1.5 − 1 = 0.5. After StopLayer, playing col
        // starts it again, looping.
        p.Play("exl");
        EngineLoop.RunFor(1.5f);
        Assert.True(l.isPlaying && l.loop);
        p.Play("exl");
        Assert.Equal(0, l.time);
        p.Play("col");
        EngineLoop.RunFor(1.5f);
        p.Play("col");
        Assert.InRange(l.time, 0.45f, 0.55f);
        p.StopLayer("L");
        Assert.False(l.isPlaying);
        p.Play("col");
        Assert.True(l.isPlaying && l.loop);
    }

    [Fact]
    public void FaderTypes_PlayStopOrPassThrough()
    {
        var p = Oog(F("pass", Faders.FadeType.PassThrough, "exc"), F("play", Faders.FadeType.PlayClip, "exc"), F("stop", Faders.FadeType.StopLayer, "", "S"),
            F("in", Faders.FadeType.FadeInClip, "con"), F("cross", Faders.FadeType.CrossFadeLayer, "", "M", "L"),
            F("playNone", Faders.FadeType.PlayClip), F("inNone", Faders.FadeType.FadeInClip), F("stopNone", Faders.FadeType.StopLayer));
        AudioSource s = Src(p, "S"), m = Src(p, "M"), l = Src(p, "L");
        // PassThrough does not play the clip it names, so S stays silent.
        p.Fade("pass");
        Assert.False(s.isPlaying);
        p.Fade("play");
        Assert.True(s.isPlaying && s.clip.name == "exc");
        p.Fade("stop");
        Assert.False(s.isPlaying);
        // FadeInClip starts con on M. Right after the cross fade from M to L, M still plays con
        // and L is silent.
        p.Fade("in");
        p.Fade("cross");
        Assert.True(m.isPlaying && m.clip.name == "con" && !l.isPlaying);
        // Faders without their clip or layer, and no event music keys: nothing changes, nothing throws.
        p.Fade("playNone");
        p.Fade("inNone");
        p.Fade("stopNone");
        Assert.True(m.isPlaying && !s.isPlaying && !l.isPlaying);
        // With both event music keys emptied and Init run again, plain playback on S still works.
        Build.Set(p, "eventMusicClipKey", "", "eventMusicSyncLayerKey", "");
        p.Init();
        p.Play("exc");
        Assert.True(Src(p, "S").isPlaying);
    }

    [Fact]
    public void LevelMusic_IdMapFirst_ThenHighestOrderStepReached_ElseDefault()
    {
        var map = ScriptableObject.CreateInstance<OogatronMusicMap>();
        map.defaultMusic = "D";
        map.levelIdMap = new[] { new OogatronMusicMap.Entry { number = 5, music = "Id5" } };
        map.levelOrderMap = new[] { new OogatronMusicMap.Entry { number = 0, music = "A" }, new OogatronMusicMap.Entry { number = 3, music = "B" } };
        string M(int id, int order) => map.MapLevelNodeToMusic(new LevelNode { id = id, levelOrder = order });
        // Worked cases: null gives the default D. Id 5 gives Id5 even at order 0, because the id
        // map comes first. Order 2 gives A, the highest step reached being 0. Orders 3 and 9 give
        // B, and order -1 reaches no step, so it gives D.
        Assert.Equal(new[] { "D", "Id5", "A", "B", "B", "D" }, new[] { map.MapLevelNodeToMusic(null), M(5, 0), M(1, 2), M(2, 3), M(3, 9), M(4, -1) });
    }

    [Fact]
    public void Message_ShowsItsObjectOrTheDefault_AndHidesAfterItsDuration()
    {
        // The default message, one visual on itself and one naming another object.
        var root = Off("Messages");
        // While root has no child, O puts its object under root; after that, under root's first
        // child. Box therefore sits under root, and all the rest sit under Box.
        GameObject O(string n) => Build.Obj(n, root.transform.childCount > 0 ? root.transform.GetChild(0) : root.transform);
        GameObject box = O("Box"), def = O("Default"), ok = O("Ok"), fail = O("Fail");
        // Ok carries its own MessageVisuals and so is its own message object. FailTag's visual
        // instead points at fail.
        ok.AddComponent<MessageVisuals>().type = MT.PurchaseSuccess;
        var v = O("FailTag").AddComponent<MessageVisuals>();
        v.type = MT.RestoreFailed;
        v.messageObject = fail;
        // popupDuration is 2 s.
        var mc = Build.Set(root.AddComponent<MessageController>(), "messageContainer", box, "defaultMessage", def, "popupDuration", 2f);
        root.SetActive(true);
        Assert.False(box.activeSelf || def.activeSelf || ok.activeSelf || fail.activeSelf);
        // RestoreFailed shows the object its visual names (fail), not the visual's own object.
        mc.ShowMessage(MT.RestoreFailed);
        Assert.True(box.activeSelf && fail.activeSelf && !def.activeSelf);
        // InitPending has no visual, so the default shows and the earlier message hides.
        mc.ShowMessage(MT.InitPending);
        Assert.True(def.activeSelf && !fail.activeSelf);
        // Timing: PurchaseSuccess comes at 1.5 s and is still shown at 3.0 s. By 3.6 s, which is
        // 2.1 s after it, everything is hidden, so the 2 s count starts at the latest message, not
        // the first.
        EngineLoop.RunFor(1.5f);
        mc.ShowMessage(MT.PurchaseSuccess);
        Assert.True(ok.activeSelf && !def.activeSelf);
        EngineLoop.RunFor(1.5f);
        Assert.True(box.activeSelf && ok.activeSelf);
        EngineLoop.RunFor(0.6f);
        Assert.False(box.activeSelf || ok.activeSelf);
    }

    [Fact]
    public void Shop_PlatformAndUrl_PlatformObjectToggle()
    {
        var go = new GameObject("Services");
        ServiceLocator.Instance.Register(go.AddComponent<PersistenceService>());
        ServiceLocator.Instance.Register(go.AddComponent<UIService>());
        ShopService shop = null;
        // Each platform gets a fresh ShopService on the same object with all four URLs set. Linux
        // gives Invalid with the invalid URL, iPhone gives Apple and Android gives Google, so none
        // of these three picks the Amazon URL.
        foreach (var (rp, sp, url) in new[] { (RuntimePlatform.LinuxPlayer, ShopService.ShopPlatform.Invalid, "none"),
            (RuntimePlatform.IPhonePlayer, ShopService.ShopPlatform.Apple, "apple"), (RuntimePlatform.Android, ShopService.ShopPlatform.Google, "google") })
        {
            Application.platform = rp;
            shop = go.AddComponent<ShopService>();
            (shop.appleShopUrl, shop.googleShopUrl, shop.amazonShopUrl, shop.invalidShopUrl) = ("apple", "google", "amazon", "none");
            // Running Init up to its first yield is already enough for Platform and ShopUrl to be
            // set.
            shop.Init().MoveNext();
            Assert.Equal((sp, url), (shop.Platform, shop.ShopUrl));
        }
        // Only the last shop, made for Android, is registered, so the toggles below see Google.
        ServiceLocator.Instance.Register(shop);
        // On Android (Google): one toggle follows the shop's platform, one forces Apple.
        foreach (var force in new[] { default, ShopService.ShopPlatform.Apple })
        {
            var g = Off("Toggle");
            GameObject onApple = new GameObject("HideOnApple"), onGoogle = new GameObject("HideOnGoogle");
            Build.Set(g.AddComponent<PlatformObjectToggle>(), "forcePlatform", force, "objectsToToggle", new[] {
                new PlatformObjectToggle.Entry { gameObject = onApple, hideOnPlatforms = new[] { ShopService.ShopPlatform.Apple } },
                new PlatformObjectToggle.Entry { gameObject = onGoogle, hideOnPlatforms = new[] { ShopService.ShopPlatform.Invalid, ShopService.ShopPlatform.Google } } });
            g.SetActive(true);
            // Following the shop (Google), HideOnGoogle hides and HideOnApple shows. Forced to
            // Apple, the two swap.
            Assert.Equal(force == default, onApple.activeSelf && !onGoogle.activeSelf);
            Assert.Equal(force != default, !onApple.activeSelf && onGoogle.activeSelf);
        }
    }

    /// <summary>
    /// Keys such as Music, Speech and IntroSfx are layers of the booted game, not the S, M and L
    /// that Oog builds.
    /// </summary>
    static AudioSource Layer(string key) => Src(Svc<AudioService>().Player, key);

    [Fact]
    public void J15_ScreensIntroLevelAndVoiceOverPlayOnTheirLayers()
    {
        Boot();
        AudioSource music = Layer("Music"), sfx = Layer("IntroSfx"), voice = Layer("IntroVoice"), speech = Layer("Speech");
        Assert.True(music.isPlaying && music.clip.name == "MenuTheme");
        // Two seconds after Launch, the menu music is off and the intro's effect and voice layers
        // run.
        Run("click Launch", "wait 2");
        Assert.True(!music.isPlaying && sfx.isPlaying && voice.isPlaying);
        // Ten seconds later the intro layers are done and the level theme plays.
        Run("wait 10");
        Assert.False(sfx.isPlaying || voice.isPlaying);
        Assert.True(music.isPlaying && music.clip.name == "LevelTheme1");
        // Setting the sound volume to 0.3 reaches Speech and IntroSfx, while Music keeps its 0.5.
        // A line written with a 2 s voice clip named Ahoy plays that clip on Speech.
        Svc<AudioService>().Player.SetSoundVolume(0.3f);
        var writer = UnityEngine.Object.FindObjectOfType<OogatronWriterAudio>().GetComponent<Writer>();
        writer.StartCoroutine(writer.Write("Ahoy", true, false, true, Build.Silence("Ahoy", 2), null));
        Assert.True(speech.isPlaying && speech.clip.name == "Ahoy" && speech.volume == 0.3f && sfx.volume == 0.3f && music.volume == 0.5f);
    }

    [Fact]
    public void J14_SettingsShowApplySaveAndReset()
    {
        Menu("click OpenSettings");
        var saved = Path.Combine(Dir, "SaveGames");
        var ps = Svc<PersistenceService>();
        var graph = Svc<LevelService>().LevelGraph;
        // The slider shows the volume times ten: the starting 0.5 appears as 5.
        Assert.Equal(5, Build.Named<Slider>("SoundSlider").value);
        // Each step moves 0.1: one SoundDown takes 0.5 to 0.4, and two MusicUp take 0.5 to 0.7.
        // Speech follows the sound value and Ambience the music value.
        Run("click SoundDown", "click MusicUp", "click MusicUp");
        Assert.Equal((0.4f, 0.7f), (ps.Settings.soundVolume, ps.Settings.musicVolume));
        Assert.Equal((0.4f, 0.4f, 0.7f), (Layer("Sound").volume, Layer("Speech").volume, Layer("Ambience").volume));
        // Leaving settings writes settings.json, which is read right after. The cheat then
        // finishes level 1 and unlocks level 2.
        Run("click SettingsBack", "click OpenSettings", "click CheatFinishAllNormalLevels");
        Assert.Contains("\"soundVolume\": 0.4", File.ReadAllText(Path.Combine(saved, "settings.json")));
        Assert.True(graph.GetNode(1).progression.levelFinished && graph.GetNode(2).progression.levelUnlocked);
        // Carriage returns are removed, so the check holds with either line ending.
        Assert.Contains("\"finishedLevelIds\": [\n        1", File.ReadAllText(Path.Combine(saved, "savegame.json")).Replace("\r", ""));
        // Resetting the savegame clears the progress and writes an empty list. Resetting the
        // settings brings back first-startup values, music 0.5 (slider 5), and writes them.
        Run("click ResetSavegame", "click ResetSettings");
        Assert.False(graph.GetNode(1).progression.levelFinished || graph.GetNode(2).progression.levelUnlocked);
        Assert.Contains("\"finishedLevelIds\": []", File.ReadAllText(Path.Combine(saved, "savegame.json")));
        Assert.True(ps.Settings.IsFirstStartup && Build.Named<Slider>("MusicSlider").value == 5 && Layer("Music").volume == 0.5f);
        Assert.Contains("\"musicVolume\": 0.5", File.ReadAllText(Path.Combine(saved, "settings.json")));
    }

    [Fact]
    public void QuittingWritesSettingsThatWereChangedButNotSaved()
    {
        // Music is raised once to 0.6 and settings are never left through Back, yet quitting still
        // puts the value in settings.json.
        Menu("click OpenSettings", "click MusicUp");
        Assert.False(GameHost.Execute("quit"));
        Assert.Contains("\"musicVolume\": 0.6", File.ReadAllText(Path.Combine(Dir, "SaveGames", "settings.json")));
    }

    [Fact]
    public void J19_ShopButtonsShowMessagesThatHideByThemselves()
    {
        Menu("click OpenSettings");
        var box = Build.Get<GameObject>(Svc<UIService>().MessageController, "messageContainer").transform;
        // Console output is captured around the Rate click to see the URL it opens. The finally
        // block puts the original writer back even if the click throws, so later output is not
        // lost.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { Run("click Rate"); } finally { Console.SetOut(stdout); }
        Assert.Contains("OpenURL: https://example.com/game", log.ToString());
        Assert.True(Array.Exists(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == "Full version") && Build.Named<Button>("Restore") && Build.Named<Button>("Rate").interactable);
        // Restore at 1 s replaces PurchaseSuccess with RestoreSuccess. The box still shows 2.8 s
        // later and is gone 3.1 s later, so it hides between those two times, counted from the
        // Restore message.
        Run("click Purchase");
        Assert.True(box.gameObject.activeSelf && box.Find("PurchaseSuccess").gameObject.activeSelf);
        Run("wait 1", "click Restore");
        Assert.True(box.Find("RestoreSuccess").gameObject.activeSelf && !box.Find("PurchaseSuccess").gameObject.activeSelf);
        Assert.Equal((ShopService.ProcessState.Success, ShopService.ProcessState.Success), (Svc<ShopService>().PurchaseState, Svc<ShopService>().RestoreState));
        Run("wait 2.8");
        Assert.True(box.gameObject.activeSelf);
        Run("wait 0.3");
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void J20_CutsceneLoadsPlaysToItsEndOrStopAndUnloads()
    {
        Menu("click OpenSettings");
        var music = Layer("Music");
        // After 0.3 s the cutscene scene is loaded. Its first root is inactive and its second is
        // active and holds the bone animation, and the menu music has stopped.
        Run("click PlayCutscene", "wait 0.3");
        var scene = SceneManager.GetSceneByName(CutsceneScene.Name);
        var roots = scene.GetRootGameObjects();
        Assert.Equal(new[] { false, true }, Array.ConvertAll(roots, r => r.activeSelf));
        var anim = roots[1].GetComponentInChildren<SmoothMoves.BoneAnimation>();
        Assert.True(anim.isPlaying && !music.isPlaying);
        Run("wait 1");
        Assert.True(Build.Named<AudioSource>("Gulls").isPlaying);
        // At 4.3 s in all, the scene is unloaded and the menu theme is back.
        Run("wait 3");
        Assert.False(scene.IsValid());
        Assert.True(music.isPlaying && music.clip.name == "MenuTheme");
        // Stopped while the scene loads (after a playback that ran to its end): the load goes on and it plays.
        var player = UnityEngine.Object.FindObjectOfType<CutscenePlayer>();
        player.Load();
        player.Stop();
        // Clicking StopCutscene 0.3 s later unloads the scene.
        Run("wait 0.3", "click StopCutscene");
        Assert.False(SceneManager.GetSceneByName(CutsceneScene.Name).IsValid());
    }
}
