/*
 * Looks up the level service on awake and passes each help-screen request on to it.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine;

namespace Renravio.UI.Controllers {
	public class HelpController : MonoBehaviour {
		private LevelService levelService;
		
		public void Awake() {
			levelService = ServiceLocator.Instance.GetService<LevelService>();
		}
		
		public void TryUsingHelpScreen() {
			levelService.TryUsingHelpScreen();
		}
	}
}
