/*
 * Fetches the level service when the slide awakes, through the ISlideAwakeReceiver callback rather
 * than Unity's Awake.
 */
using GarsaZo.ServiceLoader;
using Polylux;
using Renravio.Services;
using UnityEngine;
using UnityEngine.Events;

namespace Renravio.UI.Controllers {
	public class LevelSelectionController : MonoBehaviour, ISlideAwakeReceiver {
		[SerializeField] RectTransform levelListView;
		[SerializeField] LevelItem levelItemPrefab;
		[SerializeField] UnityEvent onOpenLevel;

		private LevelService levelService;

		public void AwakeSlide() {
			levelService = ServiceLocator.Instance.GetService<LevelService>();
		}

		public void UpdateUI() {
		}

		public void OnLevelSelected(int index) {
		}
	}
}
