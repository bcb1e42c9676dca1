/*
 * Ends once the launch screen's Done event is raised; it runs between BeginPlayLaunch and
 * EndPlayLaunch.
 */
using UnityEngine;
using System.Collections;

namespace Renravio.Transitions
{
	public class WaitPlayLaunch : EventTransition<TimedScreenEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForEvent(Events[TimedScreenEvents.Done]);
		}
	}
}
