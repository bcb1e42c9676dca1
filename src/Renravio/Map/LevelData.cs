/*
 * Inspector data for one level on the map: its id, its display order, a secret-level id and bottle
 * settings.
 */
using System;
using UnityEngine;

namespace Renravio.Map
{
    public class LevelData : MonoBehaviour
    {
        /// <summary>
        /// Marks an unset id; LineId.IsValid compares against it.
        /// </summary>
        public const int invalidId = -1;

        [SerializeField]
        public Int32[] requiredBottleIds;

        [SerializeField]
        public Boolean findBottleMessageOnFinish;

        /// <summary>
        /// Starts as invalidId, so a level placed without setting these ids reads as -1.
        /// </summary>
        [SerializeField]
        public Int32 levelOrder = LevelData.invalidId;
        
        [SerializeField]
        public Int32 levelId = LevelData.invalidId;

        [SerializeField]
        public Int32 secretLevelId = LevelData.invalidId;
    }
}
