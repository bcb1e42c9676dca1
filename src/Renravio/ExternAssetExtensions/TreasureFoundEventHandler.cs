/*
 * Runs its parent block when the transition service's digging event fires BeginTreasureDialog. The
 * listener is added to that slot in Awake and removed in OnDestroy.
 */
using GarsaZo.ServiceLoader;
using UnityEngine;
using Fungus;
using Renravio.Transitions;


namespace Renravio.ExternAssetExtensions
{
	[EventHandlerInfo("_Renravio",
                      "Digging Screen Quit",
                      "Triggered, when user quits Digging Screen. Disable 'handleTresureFound' to react on treasure found")]
	public class TreasureFoundEventHandler : EventHandler
	{
		protected Renravio.Services.TransitionService transitionService;

		private void Awake ()
		{
			transitionService = ServiceLocator.Instance.GetService<Renravio.Services.TransitionService> ();
			transitionService.DiggingEvent.Events[DiggingEvent.Event.BeginTreasureDialog].AddListener (OnBeginTreasureDialog);
		}

		private void OnDestroy()
		{
			transitionService.DiggingEvent.Events[DiggingEvent.Event.BeginTreasureDialog].RemoveListener (OnBeginTreasureDialog);
		}

		private void OnBeginTreasureDialog ()
		{
			ExecuteBlock();
		}
	}
}
