/*
 * Hides an item pickup in Awake when the bottle message it unlocks is already found. PickMeUp
 * reports the item to the LevelService and hides the pickup, unless UI input is blocking.
 */
using UnityEngine;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.Levels
{
    public class PickupItem : MonoBehaviour
    {
        [SerializeField]
        private Item item;

        private LevelService levelService;
        private UIService uiService;

        public void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            uiService = ServiceLocator.Instance.GetService<UIService>();

            // Uses the current level's id when the item asks for it, otherwise the item's
            // configured id. An unknown id leaves the pickup visible.
            int levelId = item.UnlockCurrentLevelBottleId ? levelService.LevelId : item.UnlockedBottleId;
            LevelNode node = levelService.LevelGraph.GetNode(levelId);

            if (node != null && node.progression.bottleMessageFound)
            {
                gameObject.SetActive(false);
            }
        }

        public void PickMeUp()
        {
            if ( uiService.IsInputBlocking )
            {
                return;
            }

            levelService.NotifyItemFound(item);
            gameObject.SetActive(false);
        }
    }
}
