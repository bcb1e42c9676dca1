/*
 * Fills a panel with the description, title and sprite of the item the level service reports as
 * found, each time the panel is enabled. Confirming the item blanks the panel and raises the
 * ItemConfirmed digging event.
 */
using UnityEngine;
using UnityEngine.UI;

using Renravio.Services;
using Renravio.Transitions;
using Renravio.Levels;

namespace Renravio
{

	public class NewItemController : MonoBehaviour
	{
		#region inspector properties

		[SerializeField]
		public Text descriptionText;

		[SerializeField]
		public Text titleText;

		[SerializeField]
		public Image image;

		#endregion

		private LevelService levelService;
		private LocalizationService locaService;
		private TransitionService transitionService;

		public void Awake()
		{

			// Services are resolved here because OnEnable, which runs right after Awake, already
			// reads the found item.
			levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LevelService>();
			locaService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LocalizationService>();
			transitionService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<TransitionService>();
		
			Clear();
		}

		void OnEnable(){

			Item item = levelService.FoundItem;

			// [decription]
			string locaDescription = locaService.TryTranslate(item.Description);
			// If no translation comes back, the untranslated description is shown.
			this.descriptionText.text = (string.IsNullOrEmpty(locaDescription)) ? item.Description : locaDescription;

			// [title]
			string locaTitle = (string.IsNullOrEmpty(item.Title)) ? string.Empty : locaService.TryTranslate(item.Title);
			this.titleText.text = (string.IsNullOrEmpty(locaTitle)) ? item.Title : locaTitle;

			image.sprite = item.Sprite;

		}
		void OnDisable(){

			Clear();

		}
		void OnDestroy(){

			Clear();
		}

		private void Clear()
		{
			descriptionText.text = string.Empty;
			titleText.text = string.Empty;
			image.sprite = null;
		}
	
		public void OnItemConfirmed()
		{
			Clear();

			transitionService.DiggingEvent.Events[DiggingEvent.Event.ItemConfirmed].Invoke();
		}
	}

}
