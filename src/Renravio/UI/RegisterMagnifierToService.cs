/*
 * Gives the UI service this object's transform as the magnifier once, at wake-up.
 */
using UnityEngine;

using Renravio.Services;

namespace Renravio.UI{

	public class RegisterMagnifierToService : MonoBehaviour
	{
	
		protected void Awake()
		{
			GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<UIService>().RegisterMagnifier(transform);
		}
	}
}
