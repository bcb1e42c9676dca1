using System.Collections.Generic;
using UnityEngine;

namespace Polylux.Behaviours
{
	/// <summary>
	/// Deactivates all other active slides on the canvas while this slide has the focus
	/// and activates them again when the focus is left.
	/// </summary>
	[AddComponentMenu("UI/Polylux/HideOtherSlides")]
	public class HideOtherSlides : AbstractSlideBehaviour
	{
		private IList<GameObject> deactivatedSlides = new List<GameObject>();

		public override void OnFocus(AbstractSlide oldFocus)
		{
			IList<AbstractSlide> slides = oldFocus.UIContext.SlidesOnCanvas;
			for (int i = 0; i < slides.Count; i++) {
				GameObject slideObject = slides[i].gameObject;
				if (slideObject.activeSelf && slideObject != gameObject) {
					slideObject.SetActive(false);
					deactivatedSlides.Add(slideObject);
				}
			}
		}

		public override void OnLeaveFocus(AbstractSlide newFocus)
		{
			for (int i = 0; i < deactivatedSlides.Count; i++) {
				deactivatedSlides[i].SetActive(true);
			}
			deactivatedSlides.Clear();
		}

		public override void OnRegainFocus(AbstractSlide childFocus)
		{
			OnFocus(childFocus);
		}
	}
}
