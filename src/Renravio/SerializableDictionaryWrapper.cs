/*
 * Lets Unity's serializer, which cannot store a Dictionary, save one as two parallel arrays of
 * keys and values. OnBeforeSerialize copies the entries into the arrays; OnAfterDeserialize
 * rebuilds a fresh dictionary from them and drops the arrays. In between, every member forwards
 * straight to the inner dictionary, so the arrays serve only as the stored form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
    [System.Serializable]
    public class SerializableDictionaryWrapper<TKey, TValue> : ISerializationCallbackReceiver
    {
        /// <summary>
        /// OnAfterDeserialize replaces this with a dictionary using the default comparer, so a
        /// comparer passed to a constructor does not survive a reload.
        /// </summary>
        [NonSerialized]
        protected Dictionary<TKey, TValue> dict;

        /// <summary>
        /// Entry i is serializationKeys[i] paired with serializationValues[i].
        /// </summary>
        [SerializeField]
        private TKey[] serializationKeys;

        [SerializeField]
        private TValue[] serializationValues;

        public SerializableDictionaryWrapper()
        {
            dict = new Dictionary<TKey, TValue>();
        }

        public SerializableDictionaryWrapper(System.Collections.Generic.IEqualityComparer<TKey> comparer)
        {
            dict = new Dictionary<TKey, TValue>(comparer);
        }

        public SerializableDictionaryWrapper(int capacity)
        {
            dict = new Dictionary<TKey, TValue>(capacity);
        }

        public SerializableDictionaryWrapper(int capacity, System.Collections.Generic.IEqualityComparer<TKey> comparer)
        {
            dict = new Dictionary<TKey, TValue>(capacity, comparer);
        }

        /// <summary>
        /// Gets the Dictionary represented by the wrapper.
        /// </summary>
        public Dictionary<TKey, TValue> Dict
        {
            get
            {
                return dict;
            }
        }

        public void Add(TKey key, TValue value)
        {
            dict.Add(key, value);
        }

        public void Clear()
        {
            dict.Clear();
        }

        public bool ContainsKey(TKey key)
        {
            return dict.ContainsKey(key);
        }

        public bool ContainsValue(TValue value)
        {
            return dict.ContainsValue(value);
        }

        public bool Remove(TKey key)
        {
            return dict.Remove(key);
        }

        public override string ToString()
        {
            return dict.ToString();
        }

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
        {
            return dict.GetEnumerator();
        }

        public Dictionary<TKey, TValue>.KeyCollection Keys
        {
            get
            {
                return dict.Keys;
            }
        }

        public Dictionary<TKey, TValue>.ValueCollection Values
        {
            get
            {
                return dict.Values;
            }
        }

        public TValue this[TKey key]
        {
            set
            {
                dict[key] = value;
            }
            get
            {
                return dict[key];
            }
        }

        public int Count
        {
            get
            {
                return dict.Count;
            }
        }

        public void OnBeforeSerialize()
        {
            int count = (dict == null) ? 0 : dict.Count;
            serializationKeys = new TKey[count];
            serializationValues = new TValue[count];
            if (count == 0)
                return;

            // Keys and Values enumerate in the same order, so {a:1, b:2} becomes keys [a, b] and
            // values [1, 2], keeping each pair at one index.
            dict.Keys.CopyTo(serializationKeys, 0);
            dict.Values.CopyTo(serializationValues, 0);
        }

        public void OnAfterDeserialize()
        {
            // Check for incomplete data
            if ((serializationKeys == null) || (serializationValues == null))
            {
                // If either array is missing, the current dictionary is kept as it is.
                return;
            }

            int keyCnt = serializationKeys.Length;
            int valCnt = serializationValues.Length;
            // Only complete pairs are restored: 5 keys and 3 values give 3 entries plus the error
            // log below.
            int itemCnt = Mathf.Min(keyCnt, valCnt);

            if (keyCnt != valCnt)
            {
                // Something's wrong
                Debug.LogErrorFormat("<b>Dict Serialization</b>: key count <i>{0}</i> and value count <i>{1}</i> do not match! Continuing with only <i>{2}</i> entries.", keyCnt, valCnt, itemCnt);
            }

            dict = new Dictionary<TKey, TValue>(itemCnt);
            for (int i = 0; i < itemCnt; ++i)
            {
                // Uses indexer assignment instead of Add, so a repeated key keeps its last value
                // rather than throwing.
                dict[serializationKeys[i]] = serializationValues[i];
            }

            // Released after reading so they do not hold a second copy of the data until the next
            // serialization.
            serializationKeys = null;
            serializationValues = null;
        }
    }
}
