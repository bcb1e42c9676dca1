// RectCulling

using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Renravio
{
    //Two axis, rect culling
    public class RectCulling
    {
        /// <summary>
        /// Visibility on each axis is a bit: X is 1, Y is 2, and both together give VisibleOnXY, 3.
        /// Invalid serves as the "leave unchanged" or "match anything" value in Generation.
        /// </summary>
        public enum Visibility
        {
            Auto = -2,
            Invalid = -1,
            Invisible = 0,
            VisibleOnX = 1,
            VisibleOnY = 2,
            VisibleOnXY = VisibleOnX | VisibleOnY
        }

        public struct Generation
        {
            public int number;
            public Visibility visibility;

            /// <summary>
            /// Only positive numbers and non-Invalid visibilities are written, so Update(-1, v)
            /// changes just the visibility and Update(n, Invalid) just the number.
            /// </summary>
            public void Update(
                [Optional, DefaultParameterValue(-1)] int number,
                [Optional, DefaultParameterValue(Visibility.Invalid)] Visibility visibility)
            {
                if (number > 0)
                {
                    this.number = number;
                }
                if (visibility != Visibility.Invalid)
                {
                    this.visibility = visibility;
                }
            }

            public bool Matches(
                [Optional, DefaultParameterValue(-1)] int number,
                [Optional, DefaultParameterValue(Visibility.Invalid)] Visibility visibility)
            {
                // -1 and Invalid act as wildcards: Matches(5, Invalid) checks only the number,
                // Matches(-1, VisibleOnX) only the visibility.
                return (number != -1 ? this.number == number : true) &&
                        (visibility != Visibility.Invalid ? this.visibility == visibility : true);
            }
        }

        /// <summary>
        /// A rect's state in the current pass and the state it had before it was last touched;
        /// PushGeneration saves the current state into lastGeneration before overwriting it.
        /// </summary>
        public struct Entry
        {
            public Generation generation;
            public Generation lastGeneration;

            public Entry(int number) { this.generation.number = number; this.generation.visibility = Visibility.Invisible; this.lastGeneration = generation; }
            public void PushGeneration(
                [Optional, DefaultParameterValue(-1)] int number,
                [Optional, DefaultParameterValue(Visibility.Invalid)] Visibility visibility)
            {
                this.lastGeneration = this.generation;
                this.generation.Update(number, visibility);
            }
        }

        public enum PhaseAxis
        {
            Auto = 0,
            X,
            Y
        }

        public struct PhaseAxisData
        {
            public PhaseAxis axis;
            public SortedRects.AxisData data;
            public Visibility visibility;
            public int iterations;
        }

        SortedRects sortedRects;

        /// <summary>
        /// Global pass counter: generation.number is the current pass and lastGeneration.number the
        /// previous one, which the appeared and disappeared iterators compare entries against.
        /// </summary>
        Entry currentEntry;
        Dictionary<int, Entry> entryDict;
        /// <summary>
        /// Swapped on each Update, so lastVisibleRects holds the ids found visible by the pass
        /// before.
        /// </summary>
        List<int> visibleRects, lastVisibleRects;
        List<int> firstPhaseRects;
        PhaseAxisData firstPhase, secondPhase;

        /// <summary>
        /// Left at its default value; it is a stateless struct comparing by pos, the same order
        /// SortedRects.Sort uses, which the binary search relies on.
        /// </summary>
        SortedRects.EntryComparer entryComparer;

        public RectCulling(SortedRects sortedRects, int initialVisibleRectCount, PhaseAxis preferredFirstPhaseAxis)
        {
            this.sortedRects = sortedRects;

            entryDict = new Dictionary<int, Entry>(sortedRects.RectCount);
            visibleRects = new List<int>(initialVisibleRectCount);
            lastVisibleRects = new List<int>(initialVisibleRectCount);

            firstPhaseRects = new List<int>(initialVisibleRectCount);

            currentEntry = new Entry(0);
            // Every id added to sortedRects gets an entry at pass 0; the first Update moves the
            // counter to 1, so no entry counts as touched yet.
            foreach (var key  in sortedRects.xData.ranges.Keys)
            {
                entryDict[key] = new Entry(this.currentEntry.generation.number); // uses independent generation data as it appears in both phases
            }

            switch (preferredFirstPhaseAxis)
            {
                // Auto picks the axis whose sorted points span more distance, compared via
                // AxisData.Size, as the first phase.
                case PhaseAxis.Auto:
                {
                    //Cull based on the bigger axis for faster results
                    if (sortedRects.xData.Size > sortedRects.yData.Size)
                    {
                        firstPhase = this.BuildPhaseX();
                        secondPhase = this.BuildPhaseY();
                    }
                    else
                    {
                        firstPhase = this.BuildPhaseY();
                        secondPhase = this.BuildPhaseX();
                    }
                    break;
                }
                case PhaseAxis.X:
                {
                    firstPhase = this.BuildPhaseX();
                    secondPhase = this.BuildPhaseY();
                    break;
                }
                case PhaseAxis.Y:
                {
                    firstPhase = this.BuildPhaseY();
                    secondPhase = this.BuildPhaseX();
                    break;
                }
            }
        }

        PhaseAxisData BuildPhaseX()
        {
            var phase = new PhaseAxisData();
            phase.axis = PhaseAxis.X;
            phase.data = this.sortedRects.xData;
            phase.visibility = Visibility.VisibleOnX;
            phase.iterations = 0;

            return phase;
        }

        PhaseAxisData BuildPhaseY()
        {
            var phase = new PhaseAxisData();
            phase.axis = PhaseAxis.Y;
            phase.data = this.sortedRects.yData;
            phase.visibility = Visibility.VisibleOnY;
            phase.iterations = 0;

            return phase;
        }

        public int FirstPhaseIterations { get { return this.firstPhase.iterations; } }
        public int SecondPhaseIterations { get { return this.secondPhase.iterations; } }
        public PhaseAxis FirstPhaseAxis { get { return this.firstPhase.axis; } }

        int FindPosInAxisArray(SortedRects.Entry[] array, float value, bool preferLowerIndex)
        {
            //Binary search to find position
            var findEntry = new SortedRects.Entry() { pos = value, id = -1 };
            // Array.BinarySearch returns the index of a match (any one of several equal positions)
            // or the bitwise complement of the first larger element's index.
            int index = System.Array.BinarySearch(array, findEntry, this.entryComparer);

            if (index < 0)
            {
                // Example with positions 0, 10, 20, 30: value 15 gives 2, returned as 1 when the
                // lower index is preferred and 2 otherwise; value 35 gives 4, returned as 3 or 4;
                // value -5 gives 0, returned as -1 or 0.
                index = ~index;
                if (index == 0)
                {
                    //Could not find exact position, found element which is bigger
                    //(when the lower index is prefered none lies at or below, so -1 leaves the range empty)
                    return preferLowerIndex ? -1 : 0;
                }
                else
                {
                    if (preferLowerIndex)
                    {
                        //first index with the bigger value prefered -> lower index
                        return index - 1;
                    }
                    else
                    {
                        //last index with the lower value prefered -> higher index
                        if (index == array.Length)
                        {
                            //not covered by rects: past the last one, so the range stays empty
                            return index;
                        }
                        else
                        {
                            return index;
                        }
                    }
                }
            }

            return index;
        }

        void FirstPhaseCulling(Vector2 screenRange)
        {
            // minIndex is the first point at or above the range start and maxIndex the last point
            // at or below its end, so the loop visits only points inside the screen range on this
            // axis, and none when minIndex exceeds maxIndex.
            int minIndex = FindPosInAxisArray(this.firstPhase.data.sorting, screenRange[0], false);
            int maxIndex = FindPosInAxisArray(this.firstPhase.data.sorting, screenRange[1], true);

            this.firstPhaseRects.Clear();
            for (int i = minIndex; i <= maxIndex; i++)
            {
                int id = this.firstPhase.data.sorting[i].id;
                var entry = this.entryDict[id];
                
                // Each rect has two points and can be visited twice; the first visit stamps it
                // with the current pass number, and this check skips the second, keeping
                // firstPhaseRects free of duplicates.
                if (!entry.generation.Matches(this.currentEntry.generation.number, Visibility.Invalid))
                {
                    // Pushing keeps the previous state in lastGeneration for IterAppearedRects.
                    entry.PushGeneration(this.currentEntry.generation.number, this.firstPhase.visibility);
                    this.entryDict[id] = entry;

                    this.firstPhaseRects.Add(id);
                }
            }

            //Debug stats
            this.firstPhase.iterations = (maxIndex - minIndex);
        }

        void SecondPhaseCulling(Vector2 screenRange)
        {
            for(int i = 0; i < this.firstPhaseRects.Count; ++i)
            {
                int id = this.firstPhaseRects[i];
                var entry = this.entryDict[id];

                var range = this.secondPhase.data.ranges[id];
                // Inclusive interval overlap on the second axis: screen y 0..100 and rect y
                // 90..150 pass because 0 <= 150 and 100 >= 90. The Matches check confirms this
                // pass's first phase marked the entry.
                if (screenRange[0] <= range[1] && screenRange[1] >= range[0] && entry.generation.Matches(this.currentEntry.generation.number, this.firstPhase.visibility))
                {
                    // Updated without a push, so lastGeneration still holds the state from before
                    // this pass.
                    entry.generation.Update(-1, Visibility.VisibleOnXY);
                    this.entryDict[id] = entry;

                    this.visibleRects.Add(id);
                }
            }

            //Debug stats
            this.secondPhase.iterations = this.firstPhaseRects.Count;
        }

        public bool Update(Rect screenRect)
        {
            // With no rects nothing is swapped or counted, so both lists and the pass counter stay
            // as they were.
            if(this.sortedRects.RectCount == 0)
            {
                return false;
            }

            var xRange = new Vector2(screenRect.xMin, screenRect.xMax);
            var yRange = new Vector2(screenRect.yMin, screenRect.yMax);

            // The list from two passes ago is cleared and reused as the new visibleRects, while
            // last pass's results move to lastVisibleRects.
            this.lastVisibleRects.Clear();
            var tmp = this.visibleRects;
            this.visibleRects = this.lastVisibleRects;
            this.lastVisibleRects = tmp;

            // Advances the pass number; pushing copies the previous pass into
            // currentEntry.lastGeneration for the iterators.
            this.currentEntry.PushGeneration(this.currentEntry.generation.number + 1, Visibility.Invalid);

            //Two phases, because a rect can be part of multiple axis, a rect which is visible in both, can appear and disappear
            if (this.firstPhase.axis == PhaseAxis.X)
            {
                this.FirstPhaseCulling(xRange);
                this.SecondPhaseCulling(yRange);
            }
            else
            {
                this.FirstPhaseCulling(yRange);
                this.SecondPhaseCulling(xRange);
            }

            return true;
        }

        /// <summary>
        /// Both iterators are lazy and read the lists and entries only when enumerated, so they
        /// belong between one Update and the next.
        /// </summary>
        public IEnumerable<int> IterAppearedRects()
        {
            foreach (var id in this.visibleRects)
            {
                var visibleEntry = this.entryDict[id];
                if(visibleEntry.generation.visibility == Visibility.VisibleOnXY)
                {
                    // A rect appeared when it was not fully visible in the previous pass: either
                    // it was not touched then, so its saved number differs from the previous pass
                    // number, or it was touched but not marked VisibleOnXY.
                    if(visibleEntry.lastGeneration.number != this.currentEntry.lastGeneration.number || visibleEntry.lastGeneration.visibility != Visibility.VisibleOnXY)
                    {
                        yield return id;
                    }
                }
            }
        }
        public IEnumerable<int> IterDisappearedRects()
        {
            foreach (var id in this.lastVisibleRects)
            {
                var lastVisibleEntry = this.entryDict[id];
                // A rect from last pass's visible list disappeared if this pass left it untouched,
                // so its number is still the previous pass's, or touched it without reaching
                // VisibleOnXY in the second phase.
                if (lastVisibleEntry.generation.number == this.currentEntry.lastGeneration.number || lastVisibleEntry.generation.visibility != Visibility.VisibleOnXY)
                {
                    yield return id;
                }
            }
        }
    }
}
