/*
 * Stores rectangles for culling as endpoint lists per axis, sorted by position. Add appends each
 * rect's min and max on x and y, plus its interval per id in ranges. Sort trims the point arrays
 * to the used length and orders them by position so RectCulling can binary-search them. Add only
 * appends, so Sort has to follow the last Add before any search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
    [Serializable]
    public class SortedRects
    {
        [Serializable]
        public struct AxisData
        {
            //info: sorting and ranges are redundant (and on large scale memory expensive)
            public Entry[] sorting;
            public RangeDict ranges;

            /// <summary>
            /// Span from the smallest to the largest point; meaningful only after Sort, and it
            /// reads the first and last elements, so it needs at least one rect.
            /// </summary>
            public float Size { get { return sorting[sorting.Length-1].pos - sorting[0].pos; } }
        }
        [Serializable]
        public struct Entry
        {
            public float pos;
            public int id;
        }

        [Serializable]
        public class RangeDict : SerializableDictionaryWrapper<int, Vector2> { public RangeDict(int capacity) : base(capacity) { } }

        public int rectCount;
        public AxisData xData, yData;

        public SortedRects(int maxRectCount)
        {
            int maxPointCount = maxRectCount * 2;
            this.xData.sorting = new Entry[maxPointCount];
            this.yData.sorting = new Entry[maxPointCount];

            this.xData.ranges = new RangeDict(maxRectCount);
            this.yData.ranges = new RangeDict(maxRectCount);

            this.rectCount = 0;
        }

        public int RectCount { get { return this.rectCount; } }
        public int PointCount { get { return this.rectCount * 2; } }


        public bool Add(Rect rect, int id)
        {
            // Capacity is two points per rect, set by the constructor; once full, or after Sort
            // has trimmed the arrays to PointCount, Add returns false.
            if (this.PointCount >= this.xData.sorting.Length)
            {
                return false;
            }

            int insertIndex = this.PointCount;

            this.xData.sorting[insertIndex] = new Entry() { pos = rect.xMin, id = id };
            this.yData.sorting[insertIndex] = new Entry() { pos = rect.yMin, id = id };
            ++insertIndex;

            this.xData.sorting[insertIndex] = new Entry() { pos = rect.xMax, id = id };
            this.yData.sorting[insertIndex] = new Entry() { pos = rect.yMax, id = id };

            // Ranges store (min, max) as a Vector2 keyed by id, overwritten if the id is added
            // again.
            this.xData.ranges[id] = new Vector2(rect.xMin, rect.xMax);
            this.yData.ranges[id] = new Vector2(rect.yMin, rect.yMax);

            ++this.rectCount;

            return true;
        }

        public void Sort()
        {
            int pointCount = this.PointCount;

            //Resize lists to current rect count
            if (this.xData.sorting.Length > pointCount)
            {
                Array.Resize(ref this.xData.sorting, pointCount);
                Array.Resize(ref this.yData.sorting, pointCount);
            }

            var comparer = new EntryComparer();
            //Sort lists to gain ability to search each list in O(Log n)
            Array.Sort(this.xData.sorting, comparer);
            Array.Sort(this.yData.sorting, comparer);
        }

        public struct EntryComparer : IComparer<Entry>
        {
            public int Compare(Entry a, Entry b)
            {
                return a.pos > b.pos ? 1 : (a.pos < b.pos ? -1 : 0);
            }
        }
    }
}
