/*
 * Holds inspector-set data for a collectible item: title, description, sprite, the bottle id it
 * unlocks, a popup flag and a name, all exposed read-only.
 */
using UnityEngine;

namespace Renravio.Levels
{
    public class Item : MonoBehaviour
    {
        [SerializeField]
        private string description = string.Empty;
        [SerializeField]
        private string title = string.Empty;
        [SerializeField]
        private Sprite sprite;

        /// <summary>
        /// PickupItem reads this to find the level node whose found bottle hides the pickup, unless
        /// unlockCurrentLevelBottleId is set.
        /// </summary>
        [SerializeField]
        private int unlockedBottleId = -1;
        /// <summary>
        /// When true, PickupItem uses the level service's current level id in place of
        /// unlockedBottleId.
        /// </summary>
        [SerializeField]
        private bool unlockCurrentLevelBottleId;

        [SerializeField]
        private string itemName = string.Empty;
        [SerializeField]
        private bool showPopup;

        public Sprite Sprite
        {
            get
            {
                return sprite;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
        }

        public bool UnlockCurrentLevelBottleId
        {
            get
            {
                return unlockCurrentLevelBottleId;
            }
        }

        public int UnlockedBottleId
        {
            get
            {
                return unlockedBottleId;
            }
        }

        public string Name
        {
            get
            {
                return itemName;
            }
        }

        public bool ShowPopup
        {
            get
            {
                return showPopup;
            }
        }
    }
}
