/*
 * Runs its parent block when the UI service raises onMonkeyChatter with an id equal to chatterId.
 * This lets several handlers share one event, each reacting to its own id.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;

using UnityEngine;
using Fungus;


namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Monkey Chatter",
                      "Triggered in case the user clicks one of the monkeys in the main menu.")]
    public class MonkeyChatterEventHandler : EventHandler
    {
        [SerializeField] private int chatterId;

        private UIService uiService;

        protected virtual void Awake()
        {
            uiService = ServiceLocator.Instance.GetService<UIService>();
            uiService.onMonkeyChatter += OnMonkeyChatter;
        }

        protected virtual void OnDestroy()
        {
            uiService.onMonkeyChatter -= OnMonkeyChatter;
        }

        protected virtual void OnMonkeyChatter(int triggeredChatterId)
        {
            // Ids are compared as plain ints. With chatterId 2, only a chatter of id 2 runs the
            // block.
            if (triggeredChatterId == chatterId)
            {
                ExecuteBlock();
            }
        }
    }
}
