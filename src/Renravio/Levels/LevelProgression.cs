/*
 * Holds the three progress flags of one level and reports whether any of them is set.
 */
using System;

namespace Renravio.Levels
{
    public struct LevelProgression
    {
        public Boolean levelFinished;
        public Boolean levelUnlocked;
        public Boolean bottleMessageFound;
        /// <summary>
        /// Clears every flag; a default-constructed struct already has them all false.
        /// </summary>
        public void Init()
        {
            levelFinished = false;
            levelUnlocked = false;
            bottleMessageFound = false;
        }

        /// <summary>
        /// True if at least one flag is set; the map uses it to decide whether to show the flag
        /// letters.
        /// </summary>
        public Boolean HasAnyProgression
        {
            get
            {
                return levelFinished || levelUnlocked || bottleMessageFound;
            }
        }
    }
}
