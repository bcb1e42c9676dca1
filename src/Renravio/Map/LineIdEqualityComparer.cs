/*
 * Compares LineId values field by field, so they can be used as keys in hash-based collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Map
{
    public struct LineIdEqualityComparer : System.Collections.Generic.IEqualityComparer<LineId>
    {
        public bool Equals( LineId a, LineId b )
        {
            return a.toId == b.toId && a.fromId == b.fromId;
        }

        /// <summary>
        /// Equal LineIds always give equal hashes, because the hash depends only on the two fields.
        /// </summary>
        public int GetHashCode( LineId a )
        {
            int shift = 2;
            int maxVal = int.MaxValue >> shift;

            // The final mask 0x7FFFFFFC clears the sign bit and the two lowest bits, so every hash
            // is non-negative and a multiple of 4. Example: toId 12 and fromId 13 give 0x2000000C
            // for the middle term, then 12 after both ANDs.
            return a.toId & ( maxVal + a.fromId ) & ( maxVal << shift );
        }

    }
}
