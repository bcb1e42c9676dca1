namespace Renravio.Oogatron
{
    using KeyTables;
    using System;
    using UnityEngine;

    public static class Clips
    {
        public enum PlayMode
        {
            Additive,   // start playing this clip wuth all the other currently active clips (additive), does not loop
            Exclusive,  // play this clip after all the current clips are done (exclusive), does not loop, main use-case fpr SFX
            Continuous, // start plying only after all clips with lower layerIndex are done (continuum with layer switch), does not loop
            ExclusiveLoop,  // same as Exclusive but loops
            ContinuousLoop  // same as Continuous but loops
        }

        //
        // structs & classes
        //

        [Serializable]
        public class IndexEntry
        {
            public int                  clipIndex;
            public AudioClip            audioClip;
            public int                  layerIndex;
            public PlayMode             playMode;
        }

        [Serializable]
        public class KeyEntry : IKeyEntry<IndexEntry, string>
        {
            public string               clipKey;
            public AudioClip            audioClip;
            public string               layerKey;
            public PlayMode             playMode;


            public string EntryKey
            {  get { return clipKey;  }  }

            public void OnFillKey(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.clipIndex  = provider.AddEntryIndex(TableIndex.ClipTable, clipKey);
                entry.audioClip  = audioClip;
                entry.playMode   = playMode;
            }


            public void OnFillReferences(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.layerIndex = provider.GetEntryIndex(TableIndex.LayerTable, layerKey);

                if (entry.layerIndex == KeyTables.Index.Invalid)
                {
                    Debug.LogErrorFormat("Can't find layer <i>{0}</i> via clip <i>{1}</i>", layerKey, clipKey);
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
