/*
 * Pushes the Launch screen and ends at once; WaitPlayLaunch and EndPlayLaunch handle waiting and
 * popping.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class BeginPlayLaunch : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PushScreen(GameScreenEnum.Launch);
			yield break;
		}
	}
}
