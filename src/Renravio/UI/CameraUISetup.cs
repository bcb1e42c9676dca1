/*
 * Once at start, fits the camera viewport to the configured aspect ratio, centred, with bars at
 * the top and bottom or at the sides.
 */
using UnityEngine;

namespace Renravio.UI {
	[RequireComponent(typeof(Camera))]
	public class CameraUISetup : MonoBehaviour {
		[SerializeField] private float targetAspectRatio;

		private Camera cam;

		protected void Start() {
			cam = GetComponent<Camera>();
			SetupCamera();
		}

		protected void SetupCamera() {
			float windowRatio = (float)Screen.width / (float)Screen.height;

			if (windowRatio < targetAspectRatio) {
				// E.g. a target of 1.78 in a 1.33 window gives height 0.75 and y 0.125.
				float height = windowRatio / targetAspectRatio;
				float y = 0.5f * (1.0f - height);
				cam.rect = new Rect(0, y, 1, height);
			} else {
				float width = targetAspectRatio / windowRatio;
				float x = 0.5f * (1.0f - width);
				cam.rect = new Rect(x, 0, width, 1);
			}
		}
	}
}
