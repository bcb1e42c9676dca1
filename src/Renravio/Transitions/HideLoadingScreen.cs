/*
 * Runs the loading screen controller's hide coroutine to its end, then pops the Loading screen.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;
using Renravio.UI.Controllers;


namespace Renravio.Transitions
{
	public class HideLoadingScreen : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			yield return StartCoroutine(LoadingScreenController.Instance.Hide());
			GameScreenService.PopScreen(GameScreenEnum.Loading);
		}
	}
}
