/*
 * Maps each AnimationConfigs value to a sound and a delay, and gives one call that plays the sound
 * and returns a wait of matching length.
 */
using Renravio.Oogatron;
using System;
using UnityEngine;

namespace Renravio.Map
{
    [Serializable]
    public class AnimationConfigDatabaseEntry : EnumDatabaseEntry<AnimationConfigs, AnimationConfigDatabaseValue>
    {
    }

    [CreateAssetMenu( fileName = "animationConfigDatabase", menuName = "Renravio/Map/Animation Config Database" )]
    public class AnimationConfigDatabase : EnumDatabase<AnimationConfigs, AnimationConfigDatabaseValue, AnimationConfigDatabaseEntry>
    {
        /// <summary>
        /// Sets the enumBegin and enumEnd values inherited from EnumDatabase for this database.
        /// </summary>
        static AnimationConfigDatabase()
        {
            enumBegin = 0;
            enumEnd = 11;
        }

        /// <summary>
        /// The result is meant to be yielded from a coroutine, so the caller waits the configured
        /// delay after the sound starts.
        /// </summary>
        public static WaitForSeconds PlaySoundAndDelay( AnimationConfigs configKey, OogatronPlayer player )
        {
            AnimationConfigDatabaseEntry entry = GetEntry( configKey );
            // An entry whose sound is empty plays nothing but still returns its delay.
            if( entry.value.sound != String.Empty )
            {
                player.Play( entry.value.sound );
            }

            return new WaitForSeconds( entry.value.delay );
        }
    }
}
