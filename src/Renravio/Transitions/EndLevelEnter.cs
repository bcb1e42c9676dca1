/*
 * Last leg of entering a level: with input blocked, pushes UITools, Level and Instructions, raises
 * LevelInitialized, hides the loading screen, then raises LevelStarted.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class EndLevelEnter : EventTransition<EndLevelEnter.Event>
	{
		public enum Event
		{
			LevelInitialized,
			LevelStarted
		}

		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			GameScreenService.PushScreen(GameScreenEnum.UITools);
			GameScreenService.PushScreen(GameScreenEnum.Level);
			GameScreenService.PushScreen(GameScreenEnum.Instructions);
			Events[EndLevelEnter.Event.LevelInitialized].Invoke();
			yield return WaitForHideLoadingScreen();
			Events[Event.LevelStarted].Invoke();
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
