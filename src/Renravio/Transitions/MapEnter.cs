/*
 * Enters the map by waiting on BeginMapEnter, LoadMapEnter and EndMapEnter in turn, keeping input
 * blocked across all three as well as during each one's own blocking.
 */
using UnityEngine;
using System.Collections;
using Renravio.Levels;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class MapEnter : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForTransition(Trans.BeginMapEnter);
			yield return WaitForTransition(Trans.LoadMapEnter);
			yield return WaitForTransition(Trans.EndMapEnter);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
