/*
 * Picks a music key for a level node by exact id in levelIdMap, else the last levelOrderMap entry
 * at or below the node's level order, else defaultMusic.
 */
using System;
using UnityEngine;

namespace Renravio.Oogatron
{
  [CreateAssetMenu (fileName = "musicMap", menuName = "Renravio/Oogatron/Music Map")]
  public class OogatronMusicMap : ScriptableObject
  {

    [Serializable]
    public class Entry
    {
      public int number = -1;
      public string music = string.Empty;
    }

    [SerializeField]
    public Entry[] levelIdMap;

    [SerializeField]
    public Entry[] levelOrderMap;

    [SerializeField]
    public string defaultMusic = string.Empty;

    public string MapLevelNodeToMusic (Levels.LevelNode node)
    {
      if (node == null)
      {
        return defaultMusic;
      }

      for (int idx = 0; idx < levelIdMap.Length; ++idx)
      {
        Entry entry = levelIdMap[idx];

        if (entry.number == node.id)
        {
          // An id match returns its music even when empty, without falling back to defaultMusic.
          return entry.music;
        }
      }

      string result = string.Empty;

      // The walk stops at the first larger number, so levelOrderMap must be sorted ascending; e.g.
      // entries 0, 5, 10 and level order 7 give entry 5's music.
      for (int idx = 0; idx < levelOrderMap.Length; ++idx)
      {
        Entry entry = levelOrderMap[idx];

        if (entry.number <= node.levelOrder)
        {
          result = entry.music;
        }
        else
        {
          break;
        }
      }

      return result != string.Empty ? result : defaultMusic;
    }

  }

}
