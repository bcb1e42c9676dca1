/*
 * Each click reports the next chatter id to the UI service, cycling through the inclusive range
 * set in the inspector.
 */
using Renravio.Services;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Renravio.UI {

	public class MonkeyChatter : MonoBehaviour, IPointerClickHandler
	{

		[SerializeField]
		private int chatterIdMin;
		[SerializeField]
		private int chatterIdMax;

		private UIService uiService;
		private int curChatterId;

		private void Awake(){

			uiService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<UIService>();
			curChatterId = chatterIdMin;

		}

		public void OnPointerClick(PointerEventData eventData)
		{
			
			uiService.NotifyMonkeyChatter(curChatterId);
			curChatterId++;

			// With a range of 3 to 5, the clicks report 3, 4, 5, 3 and so on.
			if(curChatterId > chatterIdMax)
				curChatterId = chatterIdMin;

		}
	}

}
