/*
 * Runs its parent block as soon as the level service raises onItemFound and the found item's name
 * exactly equals itemName. The subscription is made in Awake and removed in OnDestroy, so the
 * handler reacts only while it exists.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
        "Item Found",
        "Triggered in case the user has found an item of the give name (immediately on pickup).")]
    public class ItemFoundEventHandler : EventHandler
    {
        [SerializeField] private string itemName;

        private LevelService levelService;

        protected virtual void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.onItemFound += OnItemFound;
        }

        protected virtual void OnDestroy()
        {
            levelService.onItemFound -= OnItemFound;
        }

        protected virtual void OnItemFound()
        {
            if (levelService.FoundItem.Name == itemName)
            {
                ExecuteBlock();
            }
        }
    }
}
