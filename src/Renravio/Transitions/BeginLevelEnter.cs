/*
 * First leg of entering a level: with input blocked, waits for the loading screen to show, then
 * pops the Map screen.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class BeginLevelEnter : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			GameScreenService.PopScreen(GameScreenEnum.Map);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
