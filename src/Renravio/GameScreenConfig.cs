/*
 * Asset created through the Create menu, holding six plain strings edited in the inspector: the
 * level frame and the global, intro, menu, map and level scenes; nothing here checks or loads
 * them.
 */
namespace Renravio
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "gameScreenScenes", menuName = "Renravio/Config/GameScreenScenes")]
    public class GameScreenConfig : ScriptableObject
    {
        [SerializeField]
        public string                       levelFrame;
        [SerializeField]
        public string                       globalScene;
        [SerializeField]
        public string                       introScene;
        [SerializeField]
        public string                       menuScene;
        [SerializeField]
        public string                       mapScene;
        [SerializeField]
        public string                       levelScene;
    }
}
