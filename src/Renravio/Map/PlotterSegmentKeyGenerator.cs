/*
 * Packs a line's two ids and a segment index into one integer key.
 */
using UnityEngine;

namespace Renravio.Map
{
    [System.Serializable]
    public struct PlotterSegmentKeyGenerator
    {
        [SerializeField]
        public int firstOutOfRangeSegmentIndex;
        [SerializeField]
        public int firstOutOfRangeLevelId;

        public int GetSegmentKey( LineId lineId, int segmentIndex)
        {
            // Keys stay distinct only while segmentIndex < firstOutOfRangeSegmentIndex and fromId
            // < firstOutOfRangeLevelId; e.g. ranges 10 and 5, fromId 2, toId 3, index 4 give
            // 4+20+150=174.
            return segmentIndex 
                + lineId.fromId  * firstOutOfRangeSegmentIndex 
                + lineId.toId * firstOutOfRangeSegmentIndex *  firstOutOfRangeLevelId;
        }
    }
}
