/*
 * Builds an overview map inside a scroll view when its slide wakes. The scroll rect is found
 * first, then a map prefab is instantiated into its viewport and made the scrolled content.
 * UnloadContent destroys that instance so the slide can load it afresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Polylux;

using Renravio.Map;
using Renravio.Services;

namespace Renravio.UI.Controllers{

	public class OverviewMapController : MonoBehaviour, ISlideAwakeReceiver
	{

		[SerializeField]
		private GameObject contentPrefab;
		[SerializeField]
		private OverviewMapScript overviewMapScript;

		private LevelService levelService;
		private TransitionService transitionService;

		private RectTransform contentTransform;
		private GameObject contentObject;

		private ScrollRect scrollRect;

		public void LoadContent(){

			levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LevelService>();
			transitionService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<TransitionService>();

			// instantiate the map content
			contentObject = Instantiate(contentPrefab, scrollRect.viewport);
			contentTransform = contentObject.GetComponent<RectTransform>();

			// scrollrect resetten
			contentTransform.transform.localScale = Vector3.one;
			scrollRect.content = contentTransform;

		}
		public void UnloadContent(){

			Destroy(contentObject);
			contentObject = null;
			contentTransform = null;

		}

		public void AwakeSlide()
		{
			// scroll rect in teh current game object
			scrollRect = GetComponentInChildren<ScrollRect>();

			LoadContent();
		}

	}

}
