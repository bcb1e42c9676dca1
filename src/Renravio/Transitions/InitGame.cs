/*
 * Entry transition: loads the global scene, pushes Dialog, reads the level graph from the
 * savegame, then, with input blocked, shows loading and loads the level frame before branching to
 * FirstStart or NormalStart, which lower the counter.
 */
using UnityEngine;
using System.Collections;
using Renravio.Levels;
using Renravio.Services;

namespace Renravio.Transitions
{
	public class InitGame : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return WaitForLoadScene(this.Config.globalScene);
			GameScreenService.PushScreen(GameScreenEnum.Dialog);
			LevelService.LevelGraph.ReadFromSavegame();

			UIService.IncreaseInputBlockerCounter();
			yield return WaitForShowLoadingScreen();
			yield return WaitForLoadScene(this.Config.levelFrame);

			if (PersistenceService.Settings.IsFirstStartup)
			{
				// The flag is cleared and persisted before FirstStart runs.
				PersistenceService.Settings.SetFirstStartupDone();
				PersistenceService.Write();

				yield return WaitForTransition(Trans.FirstStart);
			}
			else
			{
				yield return WaitForTransition(Trans.NormalStart);
			}
		}
	}
}
