/*
 * Waits for the credits' Done event, then pops the Credits screen pushed by BeginPlayCredits.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;

namespace Renravio.Transitions
{
	public class EndPlayCredits : EventTransition<TimedScreenEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForEvent(Events[TimedScreenEvents.Done]);
			GameScreenService.PopScreen(GameScreenEnum.Credits);
		}
	}
}
