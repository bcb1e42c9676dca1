/*
 * First leg of entering the map: with input blocked, shows the loading screen, then waits for the
 * menu scene to unload.
 */
using UnityEngine;
using System.Collections;

namespace Renravio.Transitions
{
	public class BeginMapEnter : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForUnloadScene(this.Config.menuScene);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
