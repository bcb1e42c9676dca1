/*
 * Runs its parent block when either of two transition service events raises SecretLevelReminder:
 * the digging event or the map-enter end event. Both listeners are added in Awake and removed in
 * OnDestroy using the same method, so each source triggers the block on its own.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Transitions;


namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Secret Level Reminder",
                      "Triggered in case the player should get a reminder that there are still secrets left after finishing the second-last level.")]
    public class SecretLevelReminderEventHandler : EventHandler
    {
        private TransitionService transitionService;
        
        protected virtual void Awake()
        {
            transitionService = ServiceLocator.Instance.GetService<TransitionService>();
            // One method is registered on both events, so removal in OnDestroy has to name both
            // slots as well.
            transitionService.DiggingEvent.Events[DiggingEvent.Event.SecretLevelReminder].AddListener(OnSecretLevelReminder);
            transitionService.EndMapEnter.Events[EndMapEnter.Event.SecretLevelReminder].AddListener(OnSecretLevelReminder);
        }

        protected virtual void OnDestroy()
        {
            transitionService.DiggingEvent.Events[DiggingEvent.Event.SecretLevelReminder].RemoveListener(OnSecretLevelReminder);
            transitionService.EndMapEnter.Events[EndMapEnter.Event.SecretLevelReminder].RemoveListener(OnSecretLevelReminder);
        }

        protected virtual void OnSecretLevelReminder()
        {
            ExecuteBlock();
        }
    }
}
