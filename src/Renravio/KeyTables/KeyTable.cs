/*
 * Exposes a serialized array of key entries, empty by default, by index and count; TableGroup
 * calls these entries to fill matching index entries.
 */
namespace Renravio.KeyTables
{
    [System.Serializable]
    public class KeyTable<TKey, TKeyEntry, TIndexEntry> : ITable<TKeyEntry> where TKeyEntry : IKeyEntry<TIndexEntry, TKey>
    {
        [UnityEngine.SerializeField]
        TKeyEntry[] entries = new TKeyEntry[0];

        public TKeyEntry[] Entries { get { return this.entries; } }
        public TKeyEntry this[int i] { get { return this.entries[i]; } set { this.entries[i] = value; } }
        public int Count { get { return this.entries.Length; } }
    }
}
