/*
 * Scene configuration asset created from the Renravio asset menu. Its play-mode start loads the
 * inherited actualStartScene through Unity's SceneManager in single mode, which replaces the
 * scenes currently open.
 */
using GarsaZo.ServiceLoader;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Renravio.Config
{
    [CreateAssetMenu(fileName = "sceneConfig", menuName = "Renravio/Config/Scene Config")]
    public class SceneConfigRenraVio : SceneConfig
    {
        [SerializeField] private bool autoLoadLevel;
        [HideInInspector] [SerializeField] private string[] editorScenesPaths = new string[] {};

        /// <summary>
        /// Loads the start scene.
        /// </summary>
        public override void LoadStartSceneInPlaymode()
        {
            SceneManager.LoadScene(actualStartScene);
        }
    }
}
