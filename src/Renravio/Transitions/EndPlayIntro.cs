/*
 * Pops the Intro screen and stops the intro cutscene audio layers, ending in one step without
 * waiting.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;


namespace Renravio.Transitions
{
	public class EndPlayIntro : EventTransition<TimedScreenEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PopScreen(GameScreenEnum.Intro);
			AudioService.Player.StopIntroCutsceneLayers();
			yield break;
		}
	}
}
