/*
 * Asks LevelService to load the level chosen earlier, e.g. by PrepareLoadLevel in FirstStart, and,
 * with input blocked, waits until LevelLoaded is raised.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class LoadLevelEnter : EventTransition<LoadLevelEnter.Event>
	{
		public enum Event
		{
			LevelLoaded
		}

		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			AttachToEvent(Events[LoadLevelEnter.Event.LevelLoaded]);
			LevelService.LoadLevel();
			yield return WaitForEvent();

			UIService.DecreaseInputBlockerCounter();
		}
	}
}
