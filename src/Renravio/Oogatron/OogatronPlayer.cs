/*
 * Plays, stops and fades audio by string key, backed by a Database of clip, layer, volume and
 * fader tables. Init must run first: it builds the index tables, gives every layer its own
 * AudioSource on this GameObject and sorts those sources by sound or music volume. PostInit
 * fetches the audio service, which Fade needs for faders that use level music. Each public call
 * turns a key into an index through TryGetEntryIndex, which logs unknown keys, then follows a clip
 * to its layer and the layer to its volume entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Renravio.Oogatron
{
  public class OogatronPlayer : MonoBehaviour
  {

    [SerializeField]
    Database database;

    [SerializeField]
    private string soundVolumeKey;

    [SerializeField]
    private string musicVolumeKey;

    [SerializeField]
    private string speechLayerKey;

    [SerializeField]
    private string eventMusicClipKey;

    [SerializeField]
    private string eventMusicSyncLayerKey;

    [SerializeField]
    private AudioMixerSnapshot eventMusicFadeInSnapshot;

    [SerializeField]
    private float eventMusicFadeInLength;

    [SerializeField]
    private AudioMixerSnapshot eventMusicFadeOutSnapshot;

    [SerializeField]
    private float eventMusicFadeOutLength;

    [SerializeField]
    private string[] introCutsceneLayers;

    /// <summary>
    /// Volume table indices of the sound and music keys, resolved in Init and used only to sort
    /// layer sources.
    /// </summary>
    private int soundVolumeIndex;

    private int musicVolumeIndex;

    /// <summary>
    /// Sources of layers whose volume entry is the sound or music one; layers on any other volume
    /// entry appear in neither list.
    /// </summary>
    private List<AudioSource> soundSources;

    private List<AudioSource> musicSources;

    Services.AudioService audioService;

    /// <summary>
    /// Resolved in Init: the clip, the clip's layer and the sync layer, each null when its key is
    /// missing.
    /// </summary>
    Clips.IndexEntry eventMusicClip;

    Layers.IndexEntry eventMusicLayer;

    Layers.IndexEntry eventMusicSyncLayer;

    /// <summary>
    /// One playback request with its clip, its clip's layer and that layer's volume entry already
    /// looked up.
    /// </summary>
    private struct PlayData
    {
      public Clips.IndexEntry clipEntry;
      public Layers.IndexEntry layerEntry;
      public Volumes.IndexEntry volumeEntry;
    }

    //
    // API
    //
    public void Init ()
    {
      database.Init ();

      soundVolumeIndex = TryGetEntryIndex (TableIndex.VolumeTable, soundVolumeKey, "volume");
      musicVolumeIndex = TryGetEntryIndex (TableIndex.VolumeTable, musicVolumeKey, "volume");

      int numLayers = database.layerTable.table.Count;
      soundSources = new List<AudioSource> (numLayers);
      musicSources = new List<AudioSource> (numLayers);

      for (int i = 0; i < numLayers; ++i)
      {
        // Each Init call adds another numLayers AudioSource components to this GameObject.
        AudioSource src = gameObject.AddComponent<AudioSource> ();

        Layers.IndexEntry layerEntry = database.layerIndexTable[i];
        layerEntry.audioSource = src;

        database.layerIndexTable[i] = layerEntry;

        // A layer goes to at most one list, checked against sound first.
        if (layerEntry.volumeIndex == soundVolumeIndex)
        {
          soundSources.Add (layerEntry.audioSource);
        }
        else if (layerEntry.volumeIndex == musicVolumeIndex)
        {
          musicSources.Add (layerEntry.audioSource);
        }
      }

      int eventMusicClipIndex = TryGetEntryIndex (TableIndex.ClipTable, eventMusicClipKey, "clip");
      eventMusicClip = (eventMusicClipIndex == KeyTables.Index.Invalid) ? null : database.clipIndexTable[eventMusicClipIndex];
      eventMusicLayer = (eventMusicClip == null) ? null : database.layerIndexTable[eventMusicClip.layerIndex];
      int eventMusicSyncLayerIndex = TryGetEntryIndex (TableIndex.LayerTable, eventMusicSyncLayerKey, "layer");
      eventMusicSyncLayer = (eventMusicSyncLayerIndex == KeyTables.Index.Invalid) ? null : database.layerIndexTable[eventMusicSyncLayerIndex];
    }

    public void PostInit ()
    {
      audioService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Services.AudioService> ();
    }

    /// <summary>
    /// Same lookup as TryGetEntryIndex but without logging, for probing keys that may be absent.
    /// </summary>
    public bool HasEntryIndex (int tableIndex, string entryKey)
    {
      int index = database.GetIndex (tableIndex, entryKey);
      if (index == KeyTables.Index.Invalid)
      {
        return false;
      }

      return true;
    }

    int TryGetEntryIndex (int tableIndex, string entryKey, string entryTypeName)
    {
      int index = database.GetIndex (tableIndex, entryKey);
      if (index != KeyTables.Index.Invalid)
      {
        return index;
      }

      // Logs with rich-text italics around the key and returns Invalid; callers then skip their
      // action.
      Debug.LogErrorFormat ("Can't find {0} <i>{1}</i>", entryTypeName, entryKey);

      return KeyTables.Index.Invalid;
    }

    void Play (PlayData playData)
    {
      // Mixer group and volume are reapplied from the tables on every play, so a changed volume
      // entry takes effect here.
      AudioSource audioSource = playData.layerEntry.audioSource;
      audioSource.outputAudioMixerGroup = playData.layerEntry.audioMixer;
      audioSource.volume = playData.volumeEntry.volumeValue;

      // The previous clip is kept before replacement so the Continuous modes can tell a new clip
      // from a repeat; the replacement happens for every mode, Additive included.
      AudioClip lastClip = audioSource.clip;
      audioSource.clip = playData.clipEntry.audioClip;

      switch (playData.clipEntry.playMode)
      {
        case Clips.PlayMode.Additive:
          // Plays over whatever the source is already playing, without stopping it.
          audioSource.PlayOneShot (playData.clipEntry.audioClip);
          break;

        case Clips.PlayMode.Exclusive:
          audioSource.Stop ();
          audioSource.loop = false;
          audioSource.Play ();
          break;

        case Clips.PlayMode.Continuous:
          // A repeat of the clip that is still playing keeps going uninterrupted; a different clip
          // stops the old one and starts.
          if (audioSource.clip != lastClip)
          {
            audioSource.Stop ();
          }
          audioSource.loop = false;
          if (!audioSource.isPlaying)
          {
            audioSource.Play ();
          }
          break;

        case Clips.PlayMode.ExclusiveLoop:
          audioSource.Stop ();
          audioSource.loop = true;
          audioSource.Play ();
          break;

        case Clips.PlayMode.ContinuousLoop:
          // Restarts only for a new clip or a stopped source, so a repeat leaves playback and its
          // current loop setting untouched.
          if (audioSource.clip != lastClip || !audioSource.isPlaying)
          {
            audioSource.Stop ();
            audioSource.loop = true;
            audioSource.Play ();
          }
          break;
      }
    }

    void Play (Clips.IndexEntry clipEntry)
    {
      // Follows clip to layer through layerIndex and layer to volume through volumeIndex.
      Layers.IndexEntry layerEntry = database.layerIndexTable[clipEntry.layerIndex];
      Volumes.IndexEntry volumeEntry = database.volumeIndexTable[layerEntry.volumeIndex];

      Play (new PlayData () {
        clipEntry = clipEntry,
        layerEntry = layerEntry,
        volumeEntry = volumeEntry
      });
    }

    /// <summary>
    /// Stops the layer's whole AudioSource, so stopping by clip key stops whatever that clip's
    /// layer is playing.
    /// </summary>
    void Stop (Layers.IndexEntry layerEntry)
    {
      AudioSource audioSource = layerEntry.audioSource;
      audioSource.Stop ();
    }

    void Stop (Clips.IndexEntry clipEntry)
    {
      Layers.IndexEntry layerEntry = database.layerIndexTable[clipEntry.layerIndex];
      Stop (layerEntry);
    }

    void Fade (Faders.IndexEntry faderEntry)
    {
      // Each optional reference becomes null when the fader entry does not set it.
      Clips.IndexEntry fadeClip = faderEntry.HasFadeClip ? database.clipIndexTable[faderEntry.fadeClipIndex] : null;
      Layers.IndexEntry fadeLayer = faderEntry.HasFadeLayer ? database.layerIndexTable[faderEntry.fadeLayerIndex] : null;
      Layers.IndexEntry crossFadeLayer = faderEntry.HasCrossFadeLayer ? database.layerIndexTable[faderEntry.crossFadeLayerIndex] : null;

      Volumes.IndexEntry fadeLayerVolume = (fadeLayer == null) ? null : database.volumeIndexTable[fadeLayer.volumeIndex];
      Volumes.IndexEntry crossFadeLayerVolume = (crossFadeLayer == null) ? null : database.volumeIndexTable[crossFadeLayer.volumeIndex];

      // Level music replaces the table's fade clip only when its key is found; otherwise the error
      // is logged and the table's clip, possibly null, stays. This needs PostInit to have set
      // audioService.
      if (faderEntry.useLevelMusicAsClip)
      {
        string levelMusic = audioService.GetLevelMusic ();
        int entryIndex = TryGetEntryIndex (TableIndex.ClipTable, levelMusic, "clip");
        if (entryIndex != KeyTables.Index.Invalid)
        {
          fadeClip = database.clipIndexTable[entryIndex];
        }
      }

      switch (faderEntry.fadeType)
      {
        case Faders.FadeType.PassThrough:
          break;

        case Faders.FadeType.PlayClip:
          if (fadeClip != null)
          {
            Play (fadeClip);
          }
          break;

        case Faders.FadeType.StopLayer:
          if (fadeLayer != null)
          {
            Stop (fadeLayer);
          }
          break;

        // Plays the clip exactly as PlayClip does.
        case Faders.FadeType.FadeInClip:
          if (fadeClip != null)
          {
            Play (fadeClip);
          }
          break;

        case Faders.FadeType.CrossFadeLayer:
          break;
      }

    }

    /// <summary>
    /// Unknown keys are logged and the call does nothing; the same holds for Stop, StopLayer and
    /// Fade below.
    /// </summary>
    public void Play (string clipKey)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.ClipTable, clipKey, "clip");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        return;
      }

      Clips.IndexEntry clipEntry = database.clipIndexTable[entryIndex];
      Play (clipEntry);
    }

    public void Stop (string clipKey)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.ClipTable, clipKey, "clip");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        return;
      }

      Clips.IndexEntry clipEntry = database.clipIndexTable[entryIndex];
      Stop (clipEntry);
    }

    public void StopLayer (string layerKey)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.LayerTable, layerKey, "layer");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        return;
      }

      Layers.IndexEntry layerEntry = database.layerIndexTable[entryIndex];
      Stop (layerEntry);
    }

    public void Fade (string faderKey)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.FaderTable, faderKey, "fader");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        return;
      }

      Faders.IndexEntry faderEntry = database.faderIndexTable[entryIndex];
      Fade (faderEntry);
    }

    //
    // Settings
    //
    void SetVolume (string volumeKey, float volume)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.VolumeTable, volumeKey, "volume");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        return;
      }

      Volumes.IndexEntry volumeEntry = database.volumeIndexTable[entryIndex];
      // Stores the new value in the volume entry, which Play reads on each later play.
      volumeEntry.volumeValue = volume;

      database.volumeIndexTable[entryIndex] = volumeEntry;
    }

    public void SetSoundVolume (float volume)
    {
      SetVolume (soundVolumeKey, volume);

      // Sources already set up keep their old volume until the next Play, so they are updated here
      // too.
      for (int idx = 0; idx < soundSources.Count; ++idx)
      {
        soundSources[idx].volume = volume;
      }
    }

    public void SetMusicVolume (float volume)
    {
      SetVolume (musicVolumeKey, volume);

      for (int idx = 0; idx < musicSources.Count; ++idx)
      {
        musicSources[idx].volume = volume;
      }
    }

    /// <summary>
    /// Looks up the speech layer on each call; on a missing key it logs, sets entry to null and
    /// returns false.
    /// </summary>
    public bool GetSpeechLayerEntry (out Layers.IndexEntry entry)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.LayerTable, speechLayerKey, "layer");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        entry = null;
        return false;
      }

      entry = database.layerIndexTable[entryIndex];
      return true;
    }

    /// <summary>
    /// Reports the stored value of the speech layer's volume entry, or 0 with false when the key is
    /// missing.
    /// </summary>
    public bool GetSpeechLayerVolume (out float volume)
    {
      int entryIndex = TryGetEntryIndex (TableIndex.LayerTable, speechLayerKey, "layer");
      if (entryIndex == KeyTables.Index.Invalid)
      {
        volume = 0;
        return false;
      }

      Layers.IndexEntry layerEntry = database.layerIndexTable[entryIndex];
      Volumes.IndexEntry volumeEntry = database.volumeIndexTable[layerEntry.volumeIndex];
      volume = volumeEntry.volumeValue;
      return true;
    }

    //
    // Event Music
    //
    public void PlayEventMusic ()
    {
    }

    public void FadeInEventMusic ()
    {
      // Blends the mixer to the fade-in snapshot over eventMusicFadeInLength seconds.
      eventMusicFadeInSnapshot.TransitionTo (eventMusicFadeInLength);
    }

    public void FadeOutEventMusic ()
    {
      eventMusicFadeOutSnapshot.TransitionTo (eventMusicFadeOutLength);
    }

    public void StopEventMusic ()
    {
    }

    public void StopIntroCutsceneLayers ()
    {
      // Keys not found are logged and skipped, so the rest still stop.
      for (int idx = 0; idx < introCutsceneLayers.Length; ++idx)
      {
        StopLayer (introCutsceneLayers[idx]);
      }
    }

  }

}
