/*
 * Registers the erazerButton toggle with the UI service while this object exists, using the
 * ToggleButton on this object if none was assigned.
 */
using UnityEngine;
using Renravio.Services;

namespace Renravio
{
	public class RegisterErazerButton : MonoBehaviour
	{

		[SerializeField]
		public ToggleButton erazerButton;

		private UIService uiService;

		void Awake ()
		{

			if(erazerButton == null)
				erazerButton = GetComponent<ToggleButton>();
			
			uiService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<UIService>();
			uiService.RegisterErazerToggleButton(erazerButton);

		}
	
		public void OnDestroy()
		{
			// Registering null on destroy takes this button out of the service.
			uiService.RegisterErazerToggleButton(null);
		}

	}
}
