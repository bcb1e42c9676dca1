/*
 * A ScriptableObject asset, creatable from the Create menu under ServiceLoader, that names the
 * scene to load once initialisation ends. It also holds an editor option to go back to the last
 * edited scene instead.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.SceneManagement;

#endregion Using Directives

namespace GarsaZo.ServiceLoader
{
   [CreateAssetMenu(menuName = "ServiceLoader/Scene Config", fileName = "sceneConfig")]
   public class SceneConfig : ScriptableObject
   {
      #region Fields
      [SerializeField, Tooltip("The scene path relative to the Assets folder (scene name inclusive, file ending exclusive)")]
      protected string initScenePath;
      [SerializeField, Tooltip("Name of the scene loaded after all initalization processes are finished.")]
      protected string actualStartScene;
      [SerializeField, Tooltip("Activate this if you want to load the last edited scene, when starting play mode in editor. Ignore the actual start scene in Editor.")]
      protected bool loadLastEditedSceneInEditor;
      /// <summary>
      /// Hidden from the inspector but still serialized, so values written here persist in the
      /// asset.
      /// </summary>
      [SerializeField, HideInInspector]
      protected string lastScene = string.Empty;
      [SerializeField, HideInInspector]
      protected string lastScenePath = string.Empty;
      #endregion Fields

      #region Properties

      public string InitScenePath
      {
         get
         {
            return initScenePath;
         }
      }

      public string ActualStartScene
      {
         get
         {
            return actualStartScene;
         }
      }

      public bool ShouldLoadLastEditedScene
      {
         get
         {
            return loadLastEditedSceneInEditor;
         }
      }

      public string LastScene
      {
         get
         {
            return lastScene;
         }
      }

      /// <summary>
      /// An auto-property with no serialized backing field, so its value is not saved with the
      /// asset.
      /// </summary>
      public bool ReadyForPlayMode { get; set; }

      /// <summary>
      /// Setting ReadyForPlayMode to true makes this false, whatever lastScene holds.
      /// </summary>
      public bool ReadyForLastEditedScene
      {
         get
         {
            return !ReadyForPlayMode && !string.IsNullOrEmpty(lastScene);
         }
      }

      #endregion Properties

      #region Methods
      /// <summary>
      /// Loads by name in the default single mode, which unloads the current scenes; the scene must
      /// be listed in the build settings. It is virtual, so subclasses can change how the start
      /// scene loads.
      /// </summary>
      public virtual void LoadStartSceneInPlaymode()
      {
         SceneManager.LoadScene(actualStartScene);
      }
      #endregion Methods
   }
}
