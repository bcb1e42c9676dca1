/*
 * Builds the audio setup from code: an Oogatron player whose clip, layer, volume and fader tables
 * are filled by reflection, its event-music and intro settings, and a level-music map, all handed
 * together to an AudioService. Every clip is a silent clip of a set length. Triggers and Digging
 * put clip-key tags on animation user triggers. Writer gives the say dialog its voice and beep
 * audio, and AudioWatch prints each change in what a source plays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;
using SmoothMoves;
using Renravio;
using Renravio.Oogatron;
using Renravio.Services;
using PM = Renravio.Oogatron.Clips.PlayMode;
using FT = Renravio.Oogatron.Faders.FadeType;

// The audio service with its Oogatron tables (blank clips of set lengths on layers of the music or
// the sound volume, <Screen>Music and <Screen>Ambience faders), the level-music map, the event
// music's mixer snapshots and the intro cutscene layers.
public static class AudioContent
{
    /// <summary>
    /// Each entry's clip is a silent clip named after its key, and the play mode defaults to
    /// Exclusive, so MapCloud is a 1-second Exclusive clip on the Sound layer.
    /// </summary>
    static Clips.KeyEntry C(string key, float seconds, string layer, PM mode = PM.Exclusive) =>
        new Clips.KeyEntry { clipKey = key, audioClip = Build.Silence(key, seconds), layerKey = layer, playMode = mode };

    /// <summary>
    /// The defaults are no clip and the Music layer. LevelMusic is the only fader below that sets
    /// useLevelMusicAsClip, and it leaves the clip key empty.
    /// </summary>
    static Faders.KeyEntry F(string key, FT type, string clip = "", string layer = "Music", bool levelMusic = false) =>
        new Faders.KeyEntry { faderKey = key, fadeType = type, fadeClipKey = clip, fadeLayerKey = layer, useLevelMusicAsClip = levelMusic };

    /// <summary>
    /// Fits any table asset that has a table field holding an entries field: that object is read by
    /// name and its entries are set to the given array.
    /// </summary>
    static T Table<T>(object entries) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        Build.Set(Build.Get<object>(a, "table"), "entries", entries);
        return a;
    }

    static OogatronMusicMap.Entry E(int number, string music) => new OogatronMusicMap.Entry { number = number, music = music };

    public static AudioService Service(GameObject services)
    {
        var player = Build.Add<OogatronPlayer>("Oogatron", services.transform);
        var db = Build.Get<Database>(player, "database");
        db.clipTable = Table<OogatronClipTable>(new[]
        {
            C("MenuTheme", 60, "Music", PM.ContinuousLoop), C("MapTheme", 60, "Music", PM.ContinuousLoop), C("CreditsTheme", 60, "Music", PM.ContinuousLoop),
            C("LevelTheme1", 60, "Music", PM.ContinuousLoop), C("LevelTheme2", 60, "Music", PM.ContinuousLoop), C("SecretTheme", 60, "Music", PM.ContinuousLoop),
            C("SeaAmbience", 20, "Ambience", PM.ContinuousLoop), C("EventMusic", 8, "Event", PM.Continuous),
            C("MapCloud", 1, "Sound"), C("MapLine", 0.2f, "Sound", PM.Additive), C("MapShip", 1, "Sound"),
            C("DigShovel", 0.5f, "Sound"), C("DigTrash", 1, "Sound"), C("DigTreasure", 2, "Sound"), C("Click", 0.1f, "Sound", PM.Additive),
            C("IntroWaves", 5, "IntroSfx", PM.ExclusiveLoop), C("IntroVoice", 4, "IntroVoice"),
        });
        // Music, Ambience and Event follow the Music volume; every other layer, such as
        // IntroVoice, follows Sound, the only other volume key in the table below.
        db.layerTable = Table<OogatronLayerTable>(Array.ConvertAll(new[] { "Music", "Ambience", "Event", "Sound", "Speech", "IntroSfx", "IntroVoice" },
            k => new Layers.KeyEntry { layerKey = k, volumeKey = k == "Music" || k == "Ambience" || k == "Event" ? "Music" : "Sound" }));
        db.volumeTable = Table<OogatronVolumeTable>(new[] { new Volumes.KeyEntry { volumeKey = "Music" }, new Volumes.KeyEntry { volumeKey = "Sound" } });
        db.faderTable = Table<OogatronFaderTable>(new[]
        {
            F("LaunchMusic", FT.FadeInClip, "MenuTheme"), F("MenuMusic", FT.FadeInClip, "MenuTheme"), F("MenuAmbience", FT.StopLayer, "", "Ambience"), F("CreditsMusic", FT.FadeInClip, "CreditsTheme"),
            F("IntroMusic", FT.StopLayer), F("MapMusic", FT.FadeInClip, "MapTheme"), F("MapAmbience", FT.PlayClip, "SeaAmbience", "Ambience"),
            F("LevelMusic", FT.FadeInClip, "", "Music", true), F("LevelAmbience", FT.StopLayer, "", "Ambience"), F("SettingsMusic", FT.FadeInClip, "MenuTheme"), F("PopupMusic", FT.PassThrough),
        });
        // Build.Set takes name and value pairs; here the EventMusic clip gets Music as its sync
        // layer, and the two mixer snapshots get lengths of 0.5 and 1 second.
        Build.Set(player, "soundVolumeKey", "Sound", "musicVolumeKey", "Music", "speechLayerKey", "Speech",
            "eventMusicClipKey", "EventMusic", "eventMusicSyncLayerKey", "Music", "introCutsceneLayers", new[] { "IntroSfx", "IntroVoice" },
            "eventMusicFadeInSnapshot", new AudioMixerSnapshot { name = "EventMusicIn" }, "eventMusicFadeInLength", 0.5f,
            "eventMusicFadeOutSnapshot", new AudioMixerSnapshot { name = "EventMusicOut" }, "eventMusicFadeOutLength", 1f);
        // AudioWatch looks up the OogatronPlayer on its own object, so it must sit on the player's
        // object.
        player.gameObject.AddComponent<AudioWatch>();

        // Main-line levels by their order, the secret level by its id.
        var map = ScriptableObject.CreateInstance<OogatronMusicMap>();
        map.levelIdMap = new[] { E(3, "SecretTheme") };
        map.levelOrderMap = new[] { E(1, "LevelTheme1"), E(2, "LevelTheme2") };
        map.defaultMusic = "LevelTheme1";
        return Build.Set(services.AddComponent<AudioService>(), "player", player, "musicMap", map);
    }

    // A bone animation whose user triggers play Oogatron clips (tag = clip key) or fade the event music.
    public static void Triggers(BoneAnimation anim, params (string clip, float time, string tag)[] triggers)
    {
        foreach (var t in triggers) anim.AddUserTrigger(t.clip, t.time, t.tag);
        anim.gameObject.AddComponent<OogatronSmoothMovesAdapter>();
    }

    /// <summary>
    /// Treasure plays the shovel at 0, the treasure sound at 0.4 s, then the EventMusic clip and
    /// the eventMusicFadeIn tag at 0.5 s; LastTreasure does the same without the fade-in tag, Trash
    /// plays only the two dig sounds, and Fallback only the trash sound.
    /// </summary>
    public static void Digging(BoneAnimation anim) => Triggers(anim, ("Treasure", 0, "DigShovel"), ("Treasure", 0.4f, "DigTreasure"),
        ("Treasure", 0.5f, "EventMusic"), ("Treasure", 0.5f, "eventMusicFadeIn"), ("LastTreasure", 0, "DigShovel"), ("LastTreasure", 0.4f, "DigTreasure"), ("LastTreasure", 0.5f, "EventMusic"),
        ("Trash", 0, "DigShovel"), ("Trash", 0.4f, "DigTrash"), ("Fallback", 0, "DigTrash"));

    // The say dialog's writer: voice-overs on the speech layer at its volume, typing beeps on a
    // source of its own.
    public static void Writer(GameObject say)
    {
        say.AddComponent<OogatronWriterAudio>();
        var beeps = say.AddComponent<WriterAudioExtended>();
        // The beep source is a child named Beeps outside the Oogatron layers, so AudioWatch
        // reports it by that name.
        beeps.TargetAudioSource = Build.Add<AudioSource>("Beeps", say.transform);
        beeps.TargetAudioSource.clip = Build.Silence("Beep", 0.05f);
        // Beeps mode with a one-clip list: every beep is the same 0.05-second silent clip at
        // volume 0.3.
        Build.Set(beeps, "audioMode", Fungus.AudioMode.Beeps, "beepSounds", new List<AudioClip> { beeps.TargetAudioSource.clip }, "volume", 0.3f);
    }
}

// Nothing is heard: prints each change of what a source plays and at which volume (Oogatron's
// sources by layer, others by their object's name).
public class AudioWatch : MonoBehaviour
{
    /// <summary>
    /// The last printed state of each source, so that a line is written only when a source's state
    /// changes.
    /// </summary>
    readonly Dictionary<AudioSource, string> seen = new Dictionary<AudioSource, string>();
    AudioMixerSnapshot snapshot;

    void LateUpdate()
    {
        var db = Build.Get<Database>(GetComponent<OogatronPlayer>(), "database");
        // Nothing is printed until the player has built its layer index table.
        if (db.layerIndexTable == null) return;
        if (snapshot != AudioMixerSnapshot.current) Console.WriteLine("audio mixer: " + (snapshot = AudioMixerSnapshot.current).name);
        foreach (var src in FindObjectsOfType<AudioSource>())
        {
            string name = src.name;
            // The same index is used on layerTable.table, so both tables are read in the same
            // order; a layer's source is then named by its layer key, such as Music.
            for (int i = 0; i < db.layerIndexTable.Count; i++)
                if (db.layerIndexTable[i].audioSource == src) name = db.layerTable.table[i].layerKey;
            // Example states are "plays MenuTheme (loop), volume 1" and, for a volume of 0.333,
            // "silent, volume 0.33"; the invariant culture keeps the decimal point.
            string state = (src.isPlaying ? "plays " + src.clip.name + (src.loop ? " (loop)" : "") : "silent") + ", volume " + src.volume.ToString("0.##", CultureInfo.InvariantCulture);
            // A source seen for the first time is printed only if it is playing; after that, any
            // change of its state string is printed.
            if (seen.TryGetValue(src, out var old) ? old != state : src.isPlaying) Console.WriteLine("audio " + name + ": " + state);
            seen[src] = state;
        }
    }
}
