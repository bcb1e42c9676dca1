/*
 * Holds index entries in a serialized array sized by Resize; each Resize allocates a fresh array,
 * so earlier entries are dropped and slots start at their default value.
 */
namespace Renravio.KeyTables
{
    [System.Serializable]
    public class IndexTable<TIndexEntry> : IResizableTable<TIndexEntry>, ITable<TIndexEntry>
    {
        [UnityEngine.SerializeField]
        TIndexEntry[] entries;

        public void Resize(int count)
        {
            this.entries = new TIndexEntry[count];
        }

        public TIndexEntry[] Entries { get { return this.entries; } }
        public TIndexEntry this[int i] { get { return this.entries[i]; } set { this.entries[i] = value; } }
        public int Count { get { return this.entries.Length; } }
    }
}
