/*
 * Replays the credits from settings: pops Settings, runs BeginPlayCredits and EndPlayCredits, then
 * pushes Settings again.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class ReplayCredits : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PopScreen(GameScreenEnum.Settings);
			yield return WaitForTransition(Trans.BeginPlayCredits);
			yield return WaitForTransition(Trans.EndPlayCredits);
			GameScreenService.PushScreen(GameScreenEnum.Settings);
		}
	}
}
