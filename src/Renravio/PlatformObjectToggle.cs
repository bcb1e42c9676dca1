/*
 * Shows or hides configured GameObjects once in Awake, depending on the shop platform:
 * forcePlatform, or, if that is left at its default value, the platform ShopService reports.
 */
namespace Renravio
{
    using GarsaZo.ServiceLoader;
    using Renravio.Services;

    public class PlatformObjectToggle : UnityEngine.MonoBehaviour
    {
        [System.Serializable]
        public struct Entry
        {
            public UnityEngine.GameObject gameObject;
            public ShopService.ShopPlatform[] hideOnPlatforms;
        }

        [UnityEngine.SerializeField]
        ShopService.ShopPlatform forcePlatform;


        [UnityEngine.SerializeField]
        Entry[] objectsToToggle;

        ShopService shopService;

        ShopService.ShopPlatform ShopPlatform { get; set; }

        void HideObject(Entry entry)
        {
            if (entry.gameObject == null)
            {
                return;
            }

            bool hide = false;
            for (var i = 0; i < entry.hideOnPlatforms.Length; ++i)
            {
                if (entry.hideOnPlatforms[i] == this.ShopPlatform)
                {
                    hide = true;
                    break;
                }
            }

            // Objects not listed for the current platform are activated, so this also re-enables
            // objects that start inactive; null GameObjects were skipped above.
            entry.gameObject.SetActive(!hide);
        }

        private void Awake()
        {
            this.shopService = ServiceLocator.Instance.GetService<ShopService>();

            // A default-valued forcePlatform means no override, so the default platform itself
            // cannot be forced here.
            this.ShopPlatform = this.forcePlatform != default(ShopService.ShopPlatform)
                                ? this.forcePlatform : this.shopService.Platform;

            for (int i = 0; i < this.objectsToToggle.Length; ++i)
            {
                this.HideObject(this.objectsToToggle[i]);
            }
        }
    }
}
