/*
 * Pushes the Loading screen first, then ends only when the controller's show coroutine has
 * finished.
 */
using UnityEngine;
using System.Collections;
using Renravio.Services;
using Renravio.UI.Controllers;


namespace Renravio.Transitions
{
	public class ShowLoadingScreen : EventTransition<NoEvents>
	{
		protected override IEnumerator InternalCoroutine()
		{
			GameScreenService.PushScreen(GameScreenEnum.Loading);
			yield return StartCoroutine(LoadingScreenController.Instance.Show());
		}
	}
}
