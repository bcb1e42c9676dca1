/*
 * Once per enum type, a static constructor builds a cached description of every enum value: its
 * position in Enum.GetValues order, its integer value, its name, and its rank when sorted by
 * integer value. Entries keeps GetValues order, and Sorted holds the same Entry objects ordered by
 * IntValue. Sorting maps each original index to its sorted rank. Dictionaries give lookup by value
 * and by name, while Min, Max and Diff describe the integer range. The instance indexers only
 * forward to the static lookups, so an instance holds no state of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
	//an helper class to get simple enum access functionality in inline functions
    //
    // Example Usage:
    /*
    
        EnumMeta<TYPE>.Entry[] entries = EnumMeta<TYPE>.SortedEntries;
        foreach (int sortedIndex in EnumMeta<TYPE>.SortedIndices)
        {
            TYPE item = EnumMeta<TYPE>.SortedEntries[sortedIndex].Value;
            Debug.Log("item" + item + "SORTED INDEX = " + EnumMeta<TYPE>.SortedEntries[sortedIndex].SortedIndex);
            Debug.Log("item" + item + "INDEX = " + EnumMeta<TYPE>.SortedEntries[sortedIndex].Index);
        }
 
     */
	public class EnumMeta<TEnum> where TEnum : IComparable, IConvertible, IFormattable
    {
        public class Entry
        {
            public Entry(TEnum value, int index)
            {
                this.value      = value;
                // Enum values outside the Int32 range make Convert.ToInt32 throw an
                // OverflowException here.
                intValue        = Convert.ToInt32(value);
                this.index      = index;
                // Starts equal to index, and UpdateSortedIndex replaces it once the static
                // constructor has sorted the entries.
                this.sortedIndex = index;
                this.name       = Enum.GetName(typeof(TEnum), value);
            }

            public TEnum Value      { get { return this.value; } }

            public int IntValue     { get { return this.intValue; } }
            public int Index        { get { return this.index; } }
            public int SortedIndex  { get { return this.sortedIndex; } }
            public string Name      { get { return this.name; } }

            public void UpdateSortedIndex()
            {
                // Reads Sorting, so the result is only correct after the static constructor has
                // written the rank for this entry's index.
                sortedIndex = EnumMeta<TEnum>.Sorting[index];
            }

            private TEnum value;
            private int intValue;

            private int index;
            private int sortedIndex;

            private string name;
        }

        public struct EntryComparer : IComparer<Entry>
        {
            public int Compare(Entry a, Entry b)
            {
                // Orders by integer value only, so entries that share a value compare as equal.
                return (a.IntValue > b.IntValue ? 1 : (a.IntValue < b.IntValue ? -1 : 0));
            }
        }

        static EnumMeta()
        {
            name = typeof(TEnum).Name;
            Array values = Enum.GetValues(typeof(TEnum));

            int count = values.Length;
            entries = new Entry[count];
            sorted = new Entry[count];
            sorting = new int[count];

            entryByValue = new Dictionary<TEnum, Entry>(count);
            entryByName = new Dictionary<string, Entry>(count);

            //init metadata
            for (int i = 0; i < count; i++)
            {
                TEnum value = (TEnum)values.GetValue(i);
                Entry entry = new Entry(value, i);

                entries[i] = entry;
                sorted[i] = entry;
                sorting[i] = i;

                // Assigning through the indexer lets a repeated value or name overwrite the
                // earlier entry instead of throwing, as Add would.
                entryByValue[value] = entry;
                entryByName[entry.Name] = entry;
            }

            //sort
            Array.Sort<Entry>(sorted, new EntryComparer());

            //update sorted data
            for (int i = 0; i < count; i++)
            {
                // Example: if GetValues yields A=0, B=1, M=-1, then Sorted is M, A, B, Sorting
                // becomes [1, 2, 0], and M gets SortedIndex 0.
                Entry entry = sorted[i];
                sorting[entry.Index] = i;
                // Sorting[entry.Index] was written on the previous line, so the entry can now read
                // its own rank.
                entry.UpdateSortedIndex();
            }

            //calculate some values
            if (count > 0)
            {
                // Min and Max come from the integer-sorted array, so they are the smallest and
                // largest values, not the first and last in GetValues order.
                min = sorted[0];
                max = sorted[count - 1];
                // Example: values ranging from -1 to 4 give Diff 5.
                diff = max.IntValue - min.IntValue;
            }
            else
            {
                // With no enum values, Min and Max stay null, so callers must check Count first.
                diff = 0;
            }
        }
        public static string Name { get { return name; } }

        public static Entry[] Entries { get { return entries; } }
        public static Entry[] Sorted { get { return sorted; } }
        public static int[] Sorting { get { return sorting; } }

        public static Entry Min { get { return min; } }
        public static Entry Max { get { return max; } }

        public static int Count { get { return entries.Length; } }
        public static int Diff { get { return diff; } }

        /// <summary>
        /// The int overload throws outside 0 to Count-1, and the name and value overloads throw
        /// KeyNotFoundException for unknown keys.
        /// </summary>
        public static Entry GetEntry(int index) { return EnumMeta<TEnum>.entries[index]; }
        public static Entry GetEntry(string name) { return EnumMeta<TEnum>.entryByName[name]; }
        public static Entry GetEntry(TEnum value) { return EnumMeta<TEnum>.entryByValue[value]; }

        public Entry this[int index] { get { return EnumMeta<TEnum>.GetEntry(index); } }
        public Entry this[string name] { get { return EnumMeta<TEnum>.GetEntry(name); } }
        public Entry this[TEnum value] { get { return EnumMeta<TEnum>.GetEntry(value); } }

        protected static string name;
        protected static Entry[] entries;
        protected static Entry[] sorted;
        protected static int[] sorting;

        protected static Entry min;
        protected static Entry max;
        protected static int diff;

        protected static Dictionary<TEnum, Entry> entryByValue;
        protected static Dictionary<string, Entry> entryByName;
    }
}
