/*
 * Shows loading, pops Level, UITools and Instructions, asks LevelService to unload and waits for
 * UnloadFinished, then pushes Map. The loading screen stays up; its callers hide it.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class LevelExit : EventTransition<LevelExit.Event>
	{
		public enum Event
		{
			UnloadFinished
		}

		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			GameScreenService.PopScreen(GameScreenEnum.Level);
			GameScreenService.PopScreen(GameScreenEnum.UITools);
			GameScreenService.PopScreen(GameScreenEnum.Instructions);

			AttachToEvent(Events[LevelExit.Event.UnloadFinished]);
			LevelService.UnloadLevel();
			yield return WaitForEvent();

			GameScreenService.PushScreen(GameScreenEnum.Map);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
