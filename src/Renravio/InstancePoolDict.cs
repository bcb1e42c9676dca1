/*
 * Keeps a pool of instances addressable both by slot index, through the base InstancePool, and by
 * a caller key: dict maps key to slot and poolKeys maps slot back to key. Add reserves a slot in
 * the base pool and records both directions. Removal lets the base free the slot, then moves the
 * key of the slot at poolCount into the freed one so both maps stay in step. Keyed calls need the
 * pool created first, since dict is null until then and again after DestroyPool.
 */
namespace Renravio
{
    using System.Collections.Generic;
    using System;

    [System.Serializable]
    public class InstancePoolDict<TKey, TInstance, TContext> : InstancePool<TInstance, TContext>
    {
        public Dictionary<TKey, int> dict;
        public TKey[] poolKeys;

        public InstancePoolDict(InstancePool<TInstance, TContext>.IInstanceFactory factory, int poolSize, 
            IEqualityComparer<TKey> comparer = null)
            : base(factory, poolSize)
        {
            // Keys are only allocated when the base constructor managed to create the pool;
            // otherwise CreatePool sets them up later.
            if (this.IsCreated)
            {
                this.CreatePoolKeys(poolSize, comparer);
            }
        }

        /// <summary>
        /// Value used to represent a invalid key.
        /// </summary>
        public static TKey InvalidKey { get { return default(TKey); } }
        public bool ContainsKey(TKey key)  { return dict.ContainsKey(key); }
        /// <summary>
        /// Throws KeyNotFoundException for an absent key, as GetIndexByKey does; check ContainsKey
        /// first.
        /// </summary>
        public TInstance GetInstanceByKey(TKey key) { return GetInstanceByIndex(dict[key]); }
        public int GetIndexByKey(TKey key) { return dict[key]; }
        public TKey GetKeyByIndex(int i) { return poolKeys[i]; }
        public TInstance this[TKey key] { get { return GetInstanceByKey(key); } }
        public Dictionary<TKey, int>.KeyCollection Keys { get { return dict.Keys; } }

        public void CreatePool(InstancePool<TInstance, TContext>.IInstanceFactory factory, int poolSize)
        {
            this.CreatePool(factory, poolSize, null);
        }

        public void CreatePool(InstancePool<TInstance, TContext>.IInstanceFactory factory, int poolSize, IEqualityComparer<TKey> comparer)
        {
            base.CreatePool(factory, poolSize);
            this.CreatePoolKeys(poolSize, comparer);
        }

        private void CreatePoolKeys(int poolSize, IEqualityComparer<TKey> comparer)
        {
            this.dict = new Dictionary<TKey, int>(poolSize, comparer);
            this.poolKeys = new TKey[poolSize];

            for (int i = 0; i < poolSize; i++)
            {
                this.poolKeys[i] = InvalidKey;
            }
        }

        public new void DestroyPool()
        {
            base.DestroyPool();

            this.dict = null;
        }

        /// <summary>
        /// Within this class an Add call with only a context binds here and yields InvalidIndex,
        /// which is why the keyed Add names base.Add explicitly.
        /// </summary>
        private new int Add(TContext context) { return InvalidIndex; }

        public int Add(TKey key, TContext context)
        {
            int i = base.Add(context);

            if (i == InvalidIndex)
            {
                return InvalidIndex;
            }

            // Assigning through the indexer remaps an existing key to the new slot instead of
            // throwing.
            this.dict[key] = i;
            this.poolKeys[i] = key;

            return i;
        }        

        // O(1)
        private bool RemoveByKeyAndIndex(TKey key, int i)
        {
            if (!base.RemoveByIndex(i))
            {
                return false;
            }

            this.dict.Remove(key);
            // After the base removal, poolCount is taken as the slot of the entry that fills the
            // gap; when i equals it, the removed entry was the last and no remap is needed.
            // Example: keys [a, b, c], remove b at 1, poolCount drops to 2, so c's dict index
            // becomes 1 and poolKeys becomes [a, c, invalid].
            if (this.poolCount > 0 && i != this.poolCount)
            {
                this.dict[this.poolKeys[this.poolCount]] = i;
            }
            this.poolKeys[i] = this.poolKeys[this.poolCount];
            this.poolKeys[this.poolCount] = InvalidKey;

            return true;
        }

        public bool RemoveByIndex(int i)
        {
            if (!this.ContainsIndex(i))
            {
                return false;
            }

            TKey key = GetKeyByIndex(i);

            return this.RemoveByKeyAndIndex(key, i);
        }

        public bool RemoveByKey(TKey key)
        {
            if (!this.ContainsKey(key))
            {
                return false;
            }

            int i = GetIndexByKey(key);

            return this.RemoveByKeyAndIndex(key, i);
        }

        // O(n)
        public new void RemoveAll()
        {
            // Keys are reset before the base call, while poolCount still spans the used slots.
            for (int i = 0; i < this.poolCount; i++)
            {
                this.poolKeys[i] = InvalidKey;
            }

            base.RemoveAll();

            // dict.Clear() should be faster than RemoveByKeyAndIndex in O(n)
            this.dict.Clear();
        }
    }
}
