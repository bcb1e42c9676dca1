/*
 * Converts between numeric level ids and scene names that are built as prefix, formatted id and
 * postfix, with all three parts configurable in the asset.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renravio.Levels
{
    [CreateAssetMenu(fileName = "levelNameGenerator", menuName = "Renravio/Levels/Level Name Generator")]
    public class LevelNameGenerator : ScriptableObject
    {
        [SerializeField]
        public String prefix = "Level_";

        /// <summary>
        /// A standard numeric format string, so with the defaults "D3" pads the id to at least
        /// three digits.
        /// </summary>
        [SerializeField]
        public String idFormatString = "D3";
        [SerializeField]
        public String postfix = ".unity";

        /// <summary>
        /// With the defaults, GetName(7) gives "Level_007.unity" and GetName(1234) gives
        /// "Level_1234.unity".
        /// </summary>
        public String GetName( Int32 levelId )
        {
            return prefix + levelId.ToString( idFormatString ) + postfix;
        }

        /// <summary>
        /// Reverses GetName and returns -1 when the prefix or postfix cannot be found, or when the
        /// text between them is not an integer.
        /// </summary>
        public Int32 GetId( String sceneName )
        {
            Int32 firstIndex = sceneName.IndexOf( prefix );
            Int32 startIndex = firstIndex + prefix.Length;
            // The postfix is searched for only after the prefix, so a name such as ".unity"
            // followed later by "Level_" does not match.
            Int32 lastIndex = firstIndex < 0 ? -1 : sceneName.IndexOf( postfix, startIndex );
            if( lastIndex < 0 )
            {
                return -1;
            }
            // Worked example with the defaults: "Level_007.unity" gives startIndex 6 and lastIndex
            // 9, so count is 3, the substring is "007" and the result is 7.
            Int32 count = lastIndex - startIndex;
            String idStringSubstr = sceneName.Substring( startIndex, count );
            Int32 result;
            if( Int32.TryParse( idStringSubstr, out result ) )
            {
                return result;
            }

            return -1;
        }
    }
}
