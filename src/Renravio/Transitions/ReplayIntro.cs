/*
 * Replays the intro from settings: swaps the menu scene for the intro scene behind the loading
 * screen, plays the intro, then swaps back and reopens Settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Renravio.Levels;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class ReplayIntro : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForUnloadScene(this.Config.menuScene);
			yield return WaitForLoadScene(this.Config.introScene);
			yield return WaitForTransition(Trans.BeginPlayIntro);
			yield return WaitForHideLoadingScreen();
			// Input is unblocked only while WaitPlayIntro waits for Done, and is blocked again
			// before loading returns.
			UIService.DecreaseInputBlockerCounter();
			yield return WaitForTransition(Trans.WaitPlayIntro);
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForTransition(Trans.EndPlayIntro);
			yield return WaitForUnloadScene(this.Config.introScene);
			yield return WaitForLoadScene(this.Config.menuScene);
			GameScreenService.PushScreen(GameScreenEnum.Settings);
			yield return WaitForHideLoadingScreen();
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
