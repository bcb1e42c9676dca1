/*
 * Ends once the intro's Done event is raised; it runs between BeginPlayIntro and EndPlayIntro.
 */
using UnityEngine;
using System.Collections;

namespace Renravio.Transitions
{
	public class WaitPlayIntro : EventTransition<TimedScreenEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForEvent(Events[TimedScreenEvents.Done]);
		}
	}
}
