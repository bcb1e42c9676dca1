/*
 * Loads the map scene and then the level scene, with input blocked; it shows no screens itself.
 */
using UnityEngine;
using System.Collections;

namespace Renravio.Transitions
{
	public class LoadMapEnter : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			yield return WaitForLoadScene(this.Config.mapScene);
			yield return WaitForLoadScene(this.Config.levelScene);
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
