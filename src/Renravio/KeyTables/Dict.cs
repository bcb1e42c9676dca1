/*
 * Maps keys to int indices through a Unity-serialized dictionary wrapper, with count passed as its
 * initial capacity; the indexer setter adds or replaces an entry.
 */
namespace Renravio.KeyTables
{
    [System.Serializable]
    public class Dict<TKey> : IDict<TKey, int>
    {
        [UnityEngine.SerializeField]
        SerializableDictionaryWrapper<TKey, int> entries;
        public Dict(int count)
        {
            this.entries = new SerializableDictionaryWrapper<TKey, int>(count);
        }
        public int this[TKey k] { get { return this.entries[k]; } set { this.entries[k] = value; } }
        public int Count { get { return this.entries.Count; } }
        public bool ContainsKey(TKey k) { return this.entries.ContainsKey(k); }
    }
}
