using GarsaZo.Generals.Debugging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Polylux
{
	[AddComponentMenu("UI/Polylux/UIRootContext")]
	[RequireComponent(typeof(RectTransform))]
	/*
    * UIRootContext is the central piece for a Polylux UI. It owns its Slides and is responsible for provide access to them in many ways.
	* 
	* */

	public class UIRootContext : MonoBehaviour
	{


		private RectTransform rectTransform;
		[SerializeField]
		AbstractSlide stock;
		[SerializeField]
		RectTransform baseTransform;

		[Tooltip("Slide which should be shown first. Call ShowRootSlide(). Not shown automatically OnEanble()")]
		[SerializeField]
		private AbstractSlide rootSlide;

		private bool isReady = false;
		private AbstractSlide delayedSlide = null;

		private AbstractSlide currentSlide;
		private int escapeFrame = -1;

		private List<AbstractSlide> slidesOnCanvas = new List<AbstractSlide>();

		public void Awake()
		{
			rectTransform = baseTransform;
			stock.UIContext = this;
			isReady = true;
			AwakeSlides();

			if (delayedSlide != null)
			{
				ShowRootSlide(delayedSlide);
			}
		}

        public void Start()
        {
            
        }

        internal RectTransform RectTransf { get { return rectTransform; } }
		internal AbstractSlide Stock { get { return stock; } }
		internal List<AbstractSlide> SlidesOnCanvas { get { return slidesOnCanvas; } }
		public AbstractSlide CurrentSlide { get { return currentSlide; } set { currentSlide = value; } }
		internal int EscapeFrame { get { return escapeFrame; } set { escapeFrame = value; } }


		/// <summary>
		/// Shows the root slide as the net slide to your stock. Except Stock
		/// is the current slide.
		/// </summary>
		/// <param name="root">Root.</param>
		public void ShowRootSlide(AbstractSlide root)
		{
			if (!isReady)
				delayedSlide = root;
			else
				stock.SwitchTo(root);
		}

		/// <summary>
		/// Shows the root slide as the next slide to your stock. Except Stock
		/// is the current slide.
		/// </summary>
		public void ShowRootSlide()
		{
			ShowRootSlide(rootSlide);
		}

		//for type stability


		public void SwitchTo (AbstractSlide slide) {

			currentSlide.SwitchTo(slide);
				
		}

		private void AwakeSlides()
		{
			AbstractSlide[] slides = GetComponentsInChildren<AbstractSlide>(true);
			for (int i = 0; i < slides.Length; i++) {
				slides[i].UIContext = this;
				slides[i].AwakeSlide();
			}
		}
	}

	[RequireComponent(typeof(Canvas))]
	public class UIRootContextNeedsCam : UIRootContext
	{
		public Camera UICamera { set { GetComponent<Canvas>().worldCamera = value; } }
	}
}
