/*
 * Plays out the result of a dig. On success it marks the level finished, saves, raises
 * TreasureFound, then after DiggingScreenQuit shows the found item and the treasure dialog. It
 * then either leaves the level for the map or, after the last main-line level with the game
 * finished, unloads everything and plays the credits before the menu. On failure it raises
 * TreasureFail and stops after the quit event.
 */
using UnityEngine;
using System.Collections;
using Renravio.Levels;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class DiggingEvent : EventTransition<DiggingEvent.Event>
	{
		public enum Event
		{
			TreasureFound,
			TreasureFail,
			DiggingScreenQuit,
			ItemConfirmed,
			BeginTreasureDialog,
			EndTreasureDialog,
			UnloadFinished,
			SecretLevelReminder,
			SecretLevelReminderDone,
			UpdateOverviewMap
		}

		protected override IEnumerator InternalCoroutine()
		{
			// Sampled before this dig marks the level finished, so gameJustFinished is true only
			// when this dig turns IsGameFinished from false to true.
			bool levelGraphWasFinished = LevelGraph.IsGameFinished;
			bool gameJustFinished = false;
			int level = LevelService.LevelId;

			// Each AttachToEvent sets the event that the following parameterless WaitForEvent
			// waits on.
			AttachToEvent(Events[DiggingEvent.Event.DiggingScreenQuit]);

			if (LevelService.DiggingEventSuccessful)
			{
				LevelGraph.SetLevelFinished(level, true);
				if (!levelGraphWasFinished && LevelGraph.IsGameFinished)
				{
					gameJustFinished = true;
				}
				// The graph goes into the savegame before the savegame is written out.
				LevelGraph.WriteToSavegame();
				PersistenceService.WriteSavegame();
				Level.TreasureFound = true;
				Events[Event.TreasureFound].Invoke();
			}
			else
			{
				Events[Event.TreasureFail].Invoke();
			}

			if (Trans.AutoPlayEventMusic)
			{
				AudioService.Player.FadeInEventMusic();
			}

			yield return WaitForEvent();

			if (Trans.AutoPlayEventMusic)
			{
				AudioService.Player.FadeOutEventMusic();
			}

			// Failure ends here, before the input blocker counter is raised, so nothing needs
			// lowering.
			if (!LevelService.DiggingEventSuccessful)
				yield break;

			var item = Level.ItemInTreasure;
			if (item != null)
			{
				LevelService.NotifyItemFound(Level.ItemInTreasure);

				if (item.ShowPopup)
				{
					GameScreenService.PushScreen(GameScreenEnum.Item);
					AttachToEvent(Events[DiggingEvent.Event.ItemConfirmed]);
					yield return WaitForEvent();
					GameScreenService.PopScreen(GameScreenEnum.Item);
				}
			}

			AttachToEvent(Events[DiggingEvent.Event.EndTreasureDialog]);
			DialogService.OutroDialogTracker.DisableForceEnd();
			Events[DiggingEvent.Event.BeginTreasureDialog].Invoke();

			// With zero outro blocks the transition does not wait for EndTreasureDialog.
			if (DialogService.OutroDialogTracker.Blocks.Count > 0)
			{
				yield return WaitForEvent();
			}

			var finishedLevelId = level; //store level, after resetting it might cause problems
			UIService.IncreaseInputBlockerCounter();

			// Credits play only for the last main-line level when the game was already finished or
			// just became so; otherwise the flow falls through to LevelExit.
			if (finishedLevelId == LevelGraph.LastMainLineLevel)
			{
				if (levelGraphWasFinished || gameJustFinished)
				{
					yield return WaitForShowLoadingScreen();
					GameScreenService.PopScreen(GameScreenEnum.Level);
					GameScreenService.PopScreen(GameScreenEnum.UITools);
					GameScreenService.PopScreen(GameScreenEnum.Instructions);

					AttachToEvent(Events[Event.UnloadFinished]);
					LevelService.UnloadLevel();
					yield return WaitForEvent();

					yield return WaitForUnloadScene(this.Config.levelScene);
					yield return WaitForUnloadScene(this.Config.mapScene);
					yield return WaitForLoadScene(this.Config.menuScene);
					// Lowers the counter raised before the branch, ahead of the credits playing.
					UIService.DecreaseInputBlockerCounter();

					yield return WaitForTransition(Trans.BeginPlayCredits);
					yield return WaitForHideLoadingScreen();
					yield return WaitForTransition(Trans.EndPlayCredits);
					GameScreenService.PushScreen(GameScreenEnum.Menu);

					if (gameJustFinished)
					{
						// Rate appears only on the dig that finished the game, not on later
						// replays of the last level.
						GameScreenService.PushScreen(GameScreenEnum.Rate);
					}

					yield break;
				}
			}

			yield return WaitForTransition(Trans.LevelExit);
			Events[DiggingEvent.Event.UpdateOverviewMap].Invoke();
			yield return WaitForHideLoadingScreen();

			if (LevelService.CanTriggerSecretLevelReminder(finishedLevelId))
			{
				AttachToEvent(Events[Event.SecretLevelReminderDone]);
				Events[DiggingEvent.Event.SecretLevelReminder].Invoke();
				yield return WaitForEvent();
			}

			// Lowers the counter raised before the branch on the non-credits path.
			UIService.DecreaseInputBlockerCounter();
		}
	}
}
