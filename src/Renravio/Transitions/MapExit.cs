/*
 * Returns from the map to the menu: behind the loading screen it unloads the map and level scenes,
 * loads the menu scene and pushes Menu, then hides loading.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class MapExit : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForUnloadScene(this.Config.mapScene);
			yield return WaitForUnloadScene(this.Config.levelScene);
			yield return WaitForLoadScene(this.Config.menuScene);
			GameScreenService.PushScreen(GameScreenEnum.Menu);
			yield return WaitForHideLoadingScreen();
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
