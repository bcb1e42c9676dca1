/*
 * Runs its parent block when the transition service's level-enter end event fires LevelStarted.
 * The listener is added to that slot in Awake and removed in OnDestroy, so each started level
 * triggers the block once per live handler.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Transitions;
using UnityEngine;
using Fungus;


namespace Renravio.ExternAssetExtensions
{
	[EventHandlerInfo("_Renravio",
                      "Level Started",
                      "Triggered as soon as the game officially starts.")]
	public class LevelStartedEventHandler : EventHandler
	{
		private TransitionService transitionService;

		protected virtual void Awake ()
		{
			transitionService = ServiceLocator.Instance.GetService<TransitionService> ();
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].AddListener (OnLevelStarted);
		}

		protected virtual void OnDestroy ()
		{
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].RemoveListener (OnLevelStarted);
		}

		protected virtual void OnLevelStarted ()
		{
			ExecuteBlock();
		}
	}
}
