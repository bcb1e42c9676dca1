/*
 * Maps each AnimationKeys value to a string; IslandVisuals and IslandVisualsBehaviour read
 * animator trigger and state names from it.
 */
using Renravio.Oogatron;
using System;
using UnityEngine;

namespace Renravio.Map
{
    [Serializable]
    public class AnimationKeyDatabaseEntry : EnumDatabaseEntry<AnimationKeys, String>
    {
    }

    [CreateAssetMenu( fileName = "animationKeyDatabase", menuName = "Renravio/Map/Animation Key Database" )]
    public class AnimationKeyDatabase : EnumDatabase<AnimationKeys, String, AnimationKeyDatabaseEntry>
    {
        /// <summary>
        /// Sets the enumBegin and enumEnd values inherited from EnumDatabase for this database.
        /// </summary>
        static AnimationKeyDatabase()
        {
            enumBegin = 0;
            enumEnd = 6;
        }
    }
}
