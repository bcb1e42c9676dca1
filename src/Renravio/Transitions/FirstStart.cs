/*
 * Drives the first launch: loads the intro scene, plays the launch and then the intro, unloads the
 * intro, and goes straight into the first main-line level rather than the menu.
 */
using UnityEngine;
using System.Collections;
using Renravio.Levels;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class FirstStart : EventTransition<FirstStart.Event>
	{
		public enum Event
		{
			UpdateOverviewMap
		}

		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForLoadScene(this.Config.introScene);

			yield return WaitForTransition(Trans.BeginPlayLaunch);
			yield return WaitForHideLoadingScreen();
			// Lowers the counter InitGame left raised so input works during launch and intro; it
			// is raised again before loading returns.
			UIService.DecreaseInputBlockerCounter();
			yield return WaitForTransition(Trans.WaitPlayLaunch);
			yield return WaitForTransition(Trans.BeginPlayIntro);
			yield return WaitForTransition(Trans.EndPlayLaunch);
			yield return WaitForTransition(Trans.WaitPlayIntro);
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForTransition(Trans.EndPlayIntro);
			yield return WaitForUnloadScene(this.Config.introScene);

			//-- Load first level
			yield return WaitForTransition(Trans.LoadMapEnter);
			// The first main-line level is chosen after map and level scenes load and before
			// LoadLevelEnter loads it.
			LevelService.PrepareLoadLevel(LevelService.LevelGraph.FirstMainLineLevel);
			yield return WaitForTransition(Trans.LoadLevelEnter);
			yield return WaitForTransition(Trans.EndLevelEnter);
			yield return WaitForHideLoadingScreen();
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
