/*
 * Runs its parent block each time the level service raises onSecretLevelLocked. The level service
 * is looked up and subscribed in Awake, then unsubscribed in OnDestroy so that a destroyed handler
 * is no longer invoked.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Secret Level Locked",
                      "Triggered in case the user clicks a secret island that is locked.")]
    public class SecretLevelLockedEventHandler : EventHandler
    {
        private LevelService levelService;

        protected virtual void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.onSecretLevelLocked += SecretLevelLocked;
        }

        protected virtual void OnDestroy()
        {
            levelService.onSecretLevelLocked -= SecretLevelLocked;
        }

        protected virtual void SecretLevelLocked()
        {
            ExecuteBlock();
        }
    }
}
