/*
 * Per-line state: how many showing nodes reference the line, and its half-open segment key range
 * [start, end).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.Map
{
    public class PlotterLine : MonoBehaviour
    {        
        [System.NonSerialized]
        public int pointCounter;
        [System.NonSerialized]
        public int segmentKeyStart;
        [System.NonSerialized]
        public int segmentKeyEnd;

        public int SegmentCount => this.segmentKeyEnd - this.segmentKeyStart;
    }
}
