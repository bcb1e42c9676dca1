/*
 * Pushes the Credits screen and ends at once; EndPlayCredits later waits for Done and pops it.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class BeginPlayCredits : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PushScreen(GameScreenEnum.Credits);
			yield break;
		}
	}
}
