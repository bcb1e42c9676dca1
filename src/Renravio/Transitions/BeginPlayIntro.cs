/*
 * Pushes the Intro screen and ends in the same step; EndPlayIntro pops it again.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class BeginPlayIntro : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PushScreen(GameScreenEnum.Intro);
			yield break;
		}
	}
}
