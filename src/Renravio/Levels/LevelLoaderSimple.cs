/*
 * Loads one scene from a serialized list of names as soon as the component starts, and keeps any
 * scenes already loaded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Renravio.Levels
{
    public class LevelLoaderSimple : MonoBehaviour
    {
        [SerializeField]
        private Int32 loadLevelIndex = 0;

        [SerializeField]
        private List<String> levelNames;

        public Int32 LoadLevelIndex
        {
            get
            {
                return loadLevelIndex;
            }
        }

        public List<String> LevelNames
        {
            get
            {
                return levelNames;
            }
        }
        protected void OnEnable()
        {
        }


        protected void Start()
        {
            // The index must lie within levelNames or the list indexer throws; Additive mode loads
            // the scene alongside the open ones instead of replacing them.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelNames[loadLevelIndex], UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }
}
