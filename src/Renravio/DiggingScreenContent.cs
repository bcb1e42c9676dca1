/*
 * Registers this object with the UI service as the digging screen content on awake, hides it until
 * needed, and clears the registration when destroyed.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine;
using UnityEngine.Events;

namespace Renravio {
	public class DiggingScreenContent : MonoBehaviour {
		private UIService uiService;

		private void Awake() {
			uiService = ServiceLocator.Instance.GetService<UIService>();
			uiService.RegisterDiggingScreenContent(gameObject);
			gameObject.SetActive(false);
		}

		private void OnDestroy() {
			uiService.RegisterDiggingScreenContent(null);
		}
	}
}
