/*
 * Runs its parent block when the transition service's digging event fires ItemConfirmed and the
 * item the level service last recorded as found has the configured name. The listener is
 * registered in Awake on the ItemConfirmed slot of the digging event's table and removed in
 * OnDestroy.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Transitions;

namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Item Confirmed",
                      "Triggered in case the user picks up an item of the give name and confirms the following message window.")]
    public class ItemConfirmedEventHandler : EventHandler
    {
        [SerializeField] private string itemName;

        private LevelService levelService;
        private TransitionService transitionService;

        protected virtual void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            transitionService = ServiceLocator.Instance.GetService<TransitionService>();
            transitionService.DiggingEvent.Events[DiggingEvent.Event.ItemConfirmed].AddListener(OnItemConfirmed);
        }

        protected virtual void OnDestroy()
        {
            transitionService.DiggingEvent.Events[DiggingEvent.Event.ItemConfirmed].RemoveListener(OnItemConfirmed);
        }

        protected virtual void OnItemConfirmed()
        {
            // The comparison is exact and case-sensitive. FoundItem is read at confirmation time,
            // so it still has to hold the picked-up item.
            if (levelService.FoundItem.Name == itemName)
            {
                ExecuteBlock();
            }
        }
    }
}
