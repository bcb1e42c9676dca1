/*
 * Runs its parent block when the level service signals a failed forced action whose current entry
 * is named actionEventName. The level service is looked up and subscribed in Awake and released in
 * OnDestroy.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;


namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Forced Action",
                      "Triggered in case a forced action of given name failed or has been finished.")]
    public class ForcedActionEventHandler : EventHandler
    {
        [SerializeField] private string actionEventName;

        private LevelService levelService;
        
        protected virtual void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.onForcedActionFailed += OnForcedActionFailed;
        }

        protected virtual void OnDestroy()
        {
            levelService.onForcedActionFailed -= OnForcedActionFailed;
        }

        protected virtual void OnForcedActionFailed()
        {
            var entry = levelService.GetForcedAction();
            // The service may have no current forced action, so a null entry is ignored instead of
            // being matched.
            if (entry != null && entry.actionName == actionEventName)
            {
                ExecuteBlock();
            }
        }
    }
}
