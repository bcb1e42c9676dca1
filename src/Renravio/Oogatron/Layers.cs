/*
 * Audio layers are described as key entries that become index entries: a layer's key is registered
 * in the layer table along with its mixer group, and its volume key is looked up in the volume
 * table. A volume key that does not resolve is logged and leaves the invalid index in place.
 */
namespace Renravio.Oogatron
{
    using KeyTables;
    using System;
    using UnityEngine;
    using UnityEngine.Audio;

    public static class Layers
    {
        //
        // structs & classes
        //

        [Serializable]
        public class IndexEntry
        {
            public int                  layerIndex;
            public AudioMixerGroup      audioMixer;
            public AudioMixerSnapshot   audioMixerSnapshot;
            public int                  volumeIndex;
            public AudioSource          audioSource;
        }

        [Serializable]
        public class KeyEntry : IKeyEntry<IndexEntry, string>
        {
            public string               layerKey;
            public AudioMixerGroup      audioMixer;
            public string               volumeKey;


            public string EntryKey
            {  get { return layerKey;  }  }

            /// <summary>
            /// Only the index and mixer group are copied; the snapshot and audio source fields of
            /// the index entry are not filled by this entry.
            /// </summary>
            public void OnFillKey(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.layerIndex = provider.AddEntryIndex(TableIndex.LayerTable, layerKey);
                entry.audioMixer = audioMixer;
            }


            public void OnFillReferences(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.volumeIndex = provider.GetEntryIndex(TableIndex.VolumeTable, volumeKey);

                if (entry.volumeIndex == KeyTables.Index.Invalid)
                {
                    Debug.LogErrorFormat("Can't find volume <i>{0}</i> via layer <i>{1}</i>", volumeKey, layerKey);
                }
            }
        }

        [Serializable]
        public class KeyTable : KeyTable<string, KeyEntry, IndexEntry>
        { }

        [Serializable]
        public class IndexTable : IndexTable<IndexEntry>
        { }
    }
}
