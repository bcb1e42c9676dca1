/*
 * Pops the Launch screen pushed by BeginPlayLaunch and ends immediately.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class EndPlayLaunch : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PopScreen(GameScreenEnum.Launch);
			yield break;
		}
	}
}
