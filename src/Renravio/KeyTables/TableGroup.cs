/*
 * Builds dense integer indices for keyed entries across several tables. Setup allocates one
 * key-to-index Dict per table. FillKeys lets each key entry register keys through a TableProvider
 * bound to this group, and FillReferences then lets entries look indices up. Lookups through
 * GetIndex see only keys registered so far, so FillKeys runs across the tables before
 * FillReferences resolves links between them.
 */
namespace Renravio.KeyTables
{
    [System.Serializable]
    public abstract class TableGroup<TKey>
    {
        Dict<TKey>[] dicts;
        TableProvider provider;

        protected TableGroup() { }

        public Dict<TKey> GetDict(int tableIndex) { return dicts[tableIndex]; }

        public int GetIndex(int tableIndex, TKey entryKey)
        {
            Dict<TKey> keyIndexTable = dicts[tableIndex];
            
            if (keyIndexTable != null && keyIndexTable.ContainsKey(entryKey))
            {
                return dicts[tableIndex][entryKey];
            }

            // Tables left without a Dict in Setup, and keys never registered, both yield
            // Index.Invalid.
            return Index.Invalid;
        }

        public int Count { get { return dicts.Length; } }

        protected void Setup(int[] tableSizes, bool forceCreation = false)
        {
            int tableCount = tableSizes.Length;
            dicts = new Dict<TKey>[tableCount];

            for (int i = 0; i < tableCount; i++)
            {
                if(tableSizes != null)
                {
                    int size = tableSizes[i];

                    // A table of size zero gets no Dict unless forceCreation is set.
                    if (forceCreation || size > 0)
                    {
                        dicts[i] = new Dict<TKey>(size);
                    }
                }
            }

            provider = new TableProvider(this);
        }

        protected void FillKeys<TKeyEntry, TIndexEntry>(ITable<TKeyEntry> keyTable, ITable<TIndexEntry> indexTable) 
            where TKeyEntry : IKeyEntry<TIndexEntry, TKey>
            where TIndexEntry : new()
        {
            for (int i = 0; i < keyTable.Count; i++)
            {
                TKeyEntry entry = keyTable[i];
                TIndexEntry indexEntry = new TIndexEntry();
                indexTable[i] = indexEntry;

                //Generate key from entry data, creating new indices for each global table
                entry.OnFillKey(ref indexEntry, provider);

                // TIndexEntry may be a value type, so the copy changed by ref has to be stored
                // back into the table.
                indexTable[i] = indexEntry;
            }
        }

        protected void FillReferences<TKeyEntry, TIndexEntry>(ITable<TKeyEntry> keyTable, ITable<TIndexEntry> indexTable) where TKeyEntry : IKeyEntry<TIndexEntry, TKey>
        {
            for (int i = 0; i < keyTable.Count; i++)
            {
                TKeyEntry entry = keyTable[i];
                TIndexEntry indexEntry = indexTable[i];

                entry.OnFillReferences(ref indexEntry, provider);
                indexTable[i] = indexEntry;
            }
        }

        struct TableProvider : ITableProvider<TKey>
        {
            TableGroup<TKey> tableGroup;
            public TableProvider(TableGroup<TKey> tableGroup) { this.tableGroup = tableGroup; }
            public int GetEntryIndex(int tableIndex, TKey entryKey) { return tableGroup.GetIndex(tableIndex, entryKey); }
            public int AddEntryIndex(int tableIndex, TKey entryKey)
            {
                Dict<TKey> index = tableGroup.dicts[tableIndex];

                if (index.ContainsKey(entryKey))
                {
                    return index[entryKey];
                }
                else
                {
                    // New keys get the current count, so indices run 0, 1, 2 in order of first
                    // registration: with keys a, b, a the calls return 0, 1 and then 0 again.
                    return index[entryKey] = index.Count;
                }
            }
        }
    }
}
