/*
 * Leaves a canceled level: pops Popup, runs LevelExit to unload and push Map, refreshes the
 * overview map behind the loading screen, then hides it.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;

namespace Renravio.Transitions
{
	public class LevelCanceled : EventTransition<LevelCanceled.Event>
	{
		public enum Event
		{
			UpdateOverviewMap
		}

		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			GameScreenService.PopScreen(GameScreenEnum.Popup);
			yield return WaitForTransition(Trans.LevelExit);
			Events[LevelCanceled.Event.UpdateOverviewMap].Invoke();
			yield return WaitForHideLoadingScreen();
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
