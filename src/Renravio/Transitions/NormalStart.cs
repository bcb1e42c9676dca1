/*
 * Regular launch: loads the menu scene, plays the launch screen, and pushes Menu before the Launch
 * screen is popped.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class NormalStart : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForLoadScene(this.Config.menuScene);

			yield return WaitForTransition(Trans.BeginPlayLaunch);
			yield return WaitForHideLoadingScreen();
			// Balances the input blocker raise in InitGame.
			UIService.DecreaseInputBlockerCounter();
			yield return WaitForTransition(Trans.WaitPlayLaunch);
			GameScreenService.PushScreen(GameScreenEnum.Menu);
			yield return WaitForTransition(Trans.EndPlayLaunch);
		}
	}
}
