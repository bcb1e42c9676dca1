/*
 * Creates an asset from the editor's create menu that stores a scene field and an ordered list of
 * level name strings.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Renravio.Levels
{
    [CreateAssetMenu(fileName = "levelList", menuName = "Renravio/Levels/Level List")]
    public class LevelList : ScriptableObject
    {
        [SerializeField]
        public Scene scene;
        [SerializeField]
        private List<String> levels = new List<String>();

        public List<String> Levels
        {
            get
            {
                return levels;
            }
        }
    }
}
