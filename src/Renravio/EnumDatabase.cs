using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
    // Base class that helps mapping enum values to any type of data via inspector
    // Required for use with Unity, because Unity does not serialize Dictionary
    //
    // Basic usage:
    // 1) Create derived enum database class
    // 2) Expose it through an instance of SingletonAsset<EnumDatabase<TKey, TValue, TEntry>>  with 'CreateAssetMenu'
    // 3) Create database assets and fill out the dictionary via inspector
    // 4) Use it anywhere in code!
    //
    // A derived asset type instance has to be created, because otherwise Unity cannot serialize generic types
    // The already implemented types can often be used like this, instead of creating an asset for every project:
    // public class EnumStringDatabase: EnumDatabase<EnumType, string, EnumDatabaseEntry<EnumType, string>> {};
    // public class EnumStringDatabaseAssetImpl: SingletonAssetImpl<EnumStringDatabase> {};
    //
    // Note 1: Unity needs a little while to register derived asset types. Creating 'CreateAssetMenu'
    // statement on the second one (e.g. 'EnumStringDatabaseAssetImpl') has been successful in registering both asset types
    //
    // Notes:
    // - Inherited from derived SingletonAsset, so one instance can be created on the fly
    // - Creates index lookup for fast enum based access
    // - Cannot be manipulated during runtime, because it's a Singleton
    // - Uses expensive dictionaries during initialization only, and its simple array after that

    // Basic entry type for the EnumDatabase, can be inherited if more values are required
    [System.Serializable]
    public class EnumDatabaseEntry<TKey, TValue>
    {
        [SerializeField] public TKey key;
        [SerializeField] public TValue value;
    }

    // Base class for database, derive from for each different entry type
    [System.Serializable]
    public class EnumDatabase<
        TKey,
        TValue,
        TEntry>
        : SingletonAsset<EnumDatabase<TKey, TValue, TEntry>>
        where TKey   : struct, System.IComparable, System.IConvertible, System.IFormattable
        where TEntry : EnumDatabaseEntry<TKey, TValue>
    {   
        [SerializeField] private TEntry[] entries = new TEntry[0];

        // Look-up array containing indices of TEntry, indexed by TKey
        // (final look-up value is here, not in TEntry instances)
        //
        // Unity can't serialize dictionaries, otherwise the lookup could have been prepared as asset!
        
        protected static int enumBegin  = 0;
        protected static int enumEnd = EnumMeta<TKey>.Count > 0 ? EnumMeta<TKey>.Max.IntValue : 0;
        private static int[] lookup;

        public static int EnumCount
        {
            get { return enumEnd - enumBegin + 1; }
        }

        public static int LookupCount 
        {
            get { return lookup.Length; }
        }

        public int EntryCount
        {
            get { return entries.Length; }
        }

        // BASIC
        public static int GetIntKey(TKey key)
        {
            return Convert.ToInt32(key);
        }

        public static bool IsInEnumRange(int intKey)
        {
            return intKey >= enumBegin && intKey <= enumEnd;
        }

        public static int GetLookUpIndex(int intKey)
        {
            return intKey - enumBegin;
        }

        public static bool IsInLookupRange(int lookupIndex)
        {
            return (lookupIndex >= 0 && lookupIndex < lookup.Length);
        }

        // DB ACCESS - INT KEYS
        public static bool ContainsKey(int intKey)
        {
            return IsInEnumRange(intKey) && lookup[GetLookUpIndex(intKey)] != -1;
        }

        public static TEntry GetEntry(int intKey)
        {
              return EnumDatabase<TKey, TValue, TEntry>.Instance.entries[lookup[GetLookUpIndex(intKey)]];
        }

        public static TValue GetValue(int intKey)
        {
            return GetEntry(intKey).value;
        }

        public TValue this[int intKey]
        {
            get
            {
                return GetEntry(intKey).value;
            }
        }

        // DB ACCESS
        public static bool ContainsKey(TKey key)
        {
            return ContainsKey(GetIntKey(key));
        }

        public static TEntry GetEntry(TKey key)
        {
            return GetEntry(GetIntKey(key));
        }

        public static TValue GetValue(TKey key)
        {
            return GetValue(GetIntKey(key));
        }

        public TValue this[TKey key]
        {
            get
            {
                return GetEntry(key).value;
            }
        }

        // LOOKUP ARRAY INTERNAL, NOT EXPOSED
        void OnEnable()
        {
            if (RegisterInstance(this))
            {
                InitLookup();
            }
            else
            {
                Debug.LogErrorFormat("Singleton for class <i>'{0}'</i> has already been registered, can't create lookup table", GetType().ToString());
            }
        }

        void OnDisable()
        {
            DeregisterInstance(this);
        }

        private static void InitLookup()
        {
            // Create table
            lookup = new int[EnumCount];

            // Reset lookup
            for (int i = 0; i < lookup.Length; ++i) 
                lookup[i] = -1;

            // Create lookup dictionary
            for (int i = 0; i < Instance.EntryCount; ++i) 
            {
                TEntry entry = Instance.entries[i];
                
                // Convert key to integer
                int intKey = GetIntKey(entry.key);
                
                // Make sure the key fits in the table
                if (!IsInEnumRange(intKey))
                {
                    Debug.LogErrorFormat("Skipping enum entry <i>'{0}.{1}'</i> because it's outside of the covered enum range", entry.key.GetType().ToString(), entry.key.ToString());
                    continue;
                }

                // Get index into table
                int lookupIndex = GetLookUpIndex(intKey);

                // Make sure key has not yet been mapped to an index
                if (lookup[lookupIndex] != -1)
                {
                    Debug.LogErrorFormat("Skipping enum entry <i>'{0}.{1}'</i> because it already has the value <i>'{2}'</i>", entry.key.GetType().ToString(), entry.key.ToString(), entry.value);
                    continue;
                }
                
                // Map key to index for resolving to value
                lookup[lookupIndex] = i;
            }
        }
    }
}
