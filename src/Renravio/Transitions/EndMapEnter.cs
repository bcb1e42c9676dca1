/*
 * Last leg of entering the map: pushes Map and raises UpdateOverviewMap while loading still shows,
 * hides loading, then, if LevelService allows it, raises SecretLevelReminder and waits for
 * SecretLevelReminderDone, with input blocked throughout.
 */
using UnityEngine;
using System.Collections;
using Renravio.Levels;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class EndMapEnter : EventTransition<EndMapEnter.Event>
	{
		public enum Event
		{
			SecretLevelReminder,
			SecretLevelReminderDone,
			UpdateOverviewMap
		}

		protected override IEnumerator InternalCoroutine()
		{
			UIService.IncreaseInputBlockerCounter();
			GameScreenService.PushScreen(GameScreenEnum.Map);
			Events[EndMapEnter.Event.UpdateOverviewMap].Invoke();
			yield return WaitForHideLoadingScreen();

			if (LevelService.CanTriggerSecretLevelReminder())
			{
				AttachToEvent(Events[EndMapEnter.Event.SecretLevelReminderDone]);
				Events[EndMapEnter.Event.SecretLevelReminder].Invoke();
				yield return WaitForEvent();
			}

			UIService.DecreaseInputBlockerCounter();
		}
	}
}
