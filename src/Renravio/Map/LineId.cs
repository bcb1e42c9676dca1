/*
 * Identifies the connection between two levels by their target and source ids.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;
using System;
using UnityEngine;

namespace Renravio.Map
{
    public struct LineId
    {
        public Int32 toId;
        public Int32 fromId;
        /// <summary>
        /// The constructor takes the target id first, then the source id.
        /// </summary>
        public LineId( Int32 toId, Int32 fromId )
        {
            this.toId = toId;
            this.fromId = fromId;
        }

        public Boolean IsValid
        {
            get
            {
                // Valid only when both ends are set; any other negative id still counts as valid.
                return fromId != LevelData.invalidId && toId != LevelData.invalidId;
            }
        }
    };
}
