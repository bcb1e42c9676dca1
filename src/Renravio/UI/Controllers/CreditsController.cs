/*
 * Scrolls a credits text upward through a screen area at constant speed over a fixed time,
 * measured in unscaled time, and raises an event once it ends. Enabling the component restarts the
 * scroll on the next Update.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Renravio.UI.Controllers {
	public class CreditsController : MonoBehaviour {
		[SerializeField] private RectTransform textTransform;
		[SerializeField] private RectTransform screenTransform;
		[SerializeField] private float animationTime;
		[SerializeField] private UnityEvent onScrollingFinished;

		private float unitsPerSecond;
		private float scrollStart;
		private float scrollSize;
		private float startTime;
		private bool scrollingFinished;

		private bool resetBeforeUpdate = true;

		private void OnEnable() {
			resetBeforeUpdate = true;
		}

		private void Update() {
			if (resetBeforeUpdate) {
				ResetScrolling();
				resetBeforeUpdate = false;
			}
			UpdateScrolling();
		}

		public void SetScrollPos(float scrollPos) {
			Vector2 anchor = textTransform.anchoredPosition;
			textTransform.anchoredPosition = new Vector2(anchor.x, scrollPos);
		}

		public void ResetScrolling() {
			Rect screenRect = screenTransform.rect;
			Rect textRect = textTransform.rect;

			scrollStart = 0;
			// The travel distance is the screen height plus the text height; e.g. 600 + 1400 over
			// 20 seconds gives 100 units per second.
			scrollSize = screenRect.height + textRect.height;
			unitsPerSecond = scrollSize / animationTime;

			SetScrollPos(scrollStart);
			startTime = Time.unscaledTime;
			scrollingFinished = false;
		}

		public void UpdateScrolling() {
			// Once finished, further updates do nothing until the next reset.
			if (scrollingFinished) return;

			float timer = Time.unscaledTime - startTime;
			float scrollPos = scrollStart + timer * unitsPerSecond;
			SetScrollPos(scrollPos);

			if (timer >= animationTime) {
				// make sure scrolling finished
				SetScrollPos(scrollStart + scrollSize);
				
				// now we're finished
				scrollingFinished = true;

				onScrollingFinished.Invoke();	
			}
		}
	}
}
