/*
 * Hands its own game object to the UI service for input blocking as soon as it wakes; this
 * component neither unregisters nor blocks anything itself.
 */
using UnityEngine;

using Renravio.Services;

namespace Renravio.UI{
	
	// this object can be put somewhere inside any UI object to disable all UI input
	// to your game without touching anything else.
	// The inputblocker has no UI functionality and just uses global programmatic input blocking
	// after it awoke. It will be removed as soon as the player returns to home or any
	// similar scene.
	public class InputBlocker : MonoBehaviour
	{

		private UIService uiService;

		public void Awake(){

			uiService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<UIService>();
			uiService.RegisterInputBlocker(gameObject);

		}

	}
}
