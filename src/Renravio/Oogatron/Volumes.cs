/*
 * Volume key entries become index entries by registering each volume key in the volume table. They
 * reference no other table, so reference filling does nothing, and volumeValue is not set from the
 * key entry.
 */
namespace Renravio.Oogatron
{
    using System;
    using KeyTables;

    public static class Volumes
    {
        //
        // structs & classes
        //

        [Serializable]
        public class IndexEntry
        {
            public int                  volumeIndex;
            public float                volumeValue;
        }

        [Serializable]
        public class KeyEntry : IKeyEntry<IndexEntry, string>
        {
            public string               volumeKey;


            public string EntryKey
            {  get { return volumeKey;  }  }

            /// <summary>
            /// Layers look up their volume keys in this table, so every volume key a layer names
            /// needs an entry here.
            /// </summary>
            public void OnFillKey(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.volumeIndex = provider.AddEntryIndex(TableIndex.VolumeTable, volumeKey);
            }


            public void OnFillReferences(ref IndexEntry entry, ITableProvider<string> provider)
            { }
        }

        [Serializable]
        public class KeyTable : KeyTable<string, KeyEntry, IndexEntry>
        { }

        [Serializable]
        public class IndexTable : IndexTable<IndexEntry>
        { }
    }
}
