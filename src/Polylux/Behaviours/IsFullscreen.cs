/*
 * Makes a slide fill its parent's rect. It applies this when the slide is awoken and each time it
 * gains or regains focus. In the editor it also applies on validation when applyInEditMode is set.
 */
using UnityEngine;

namespace Polylux.Behaviours
{
	/// <summary>
	/// Stretches the slide over the whole parent rect.
	/// </summary>
	[AddComponentMenu("UI/Polylux/IsFullscreen")]
	public class IsFullscreen : AbstractSlideBehaviourAdapter
	{
		private static Vector2 ZERO_VECTOR_2 = new Vector2(0f, 0f);
		private static Vector2 NORM_VECTOR_2 = new Vector2(1f, 1f);

		[SerializeField]
		private bool applyInEditMode;

		private RectTransform rectTransform;

		public override void AwakeSlide()
		{
			base.AwakeSlide();
			rectTransform = GetComponent<RectTransform>();
			Resize();
		}

		public void OnValidate()
		{
			if (applyInEditMode) {
				rectTransform = GetComponent<RectTransform>();
				Resize();
			}
		}

		private void Resize()
		{
			// Anchors at (0,0) and (1,1) with zero offsets make the rect exactly equal to the
			// parent's rect.
			rectTransform.anchorMin = ZERO_VECTOR_2;
			rectTransform.anchorMax = NORM_VECTOR_2;
			rectTransform.offsetMin = ZERO_VECTOR_2;
			rectTransform.offsetMax = ZERO_VECTOR_2;
		}

		public override void OnFocus(AbstractSlide oldFocus)
		{
			Resize();
		}

		public override void OnRegainFocus(AbstractSlide childFocus)
		{
			Resize();
		}
	}
}
