/*
 * Runs its parent block whenever the level service raises onTriedToDigInWater, with no filtering.
 * The service is fetched and subscribed in Awake and unsubscribed in OnDestroy, so it must be
 * registered before this handler wakes.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Tried To Dig In Water",
                      "Triggered in case the user digs on a spot without diggable land underneath.")]
    public class TriedToDigInWaterEventHandler : EventHandler
    {
        private LevelService levelService;

        protected virtual void Awake()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.onTriedToDigInWater += OnTriedToDigInWater;
        }

        protected virtual void OnDestroy()
        {
            levelService.onTriedToDigInWater -= OnTriedToDigInWater;
        }

        protected virtual void OnTriedToDigInWater()
        {
            ExecuteBlock();
        }
    }
}
