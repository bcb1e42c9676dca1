/*
 * Enters a level by waiting on BeginLevelEnter, LoadLevelEnter and EndLevelEnter in turn, with
 * input blocked around all three.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;

namespace Renravio.Transitions
{
	public class LevelEnter : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForTransition(Trans.BeginLevelEnter);
			yield return WaitForTransition(Trans.LoadLevelEnter);
			yield return WaitForTransition(Trans.EndLevelEnter);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
