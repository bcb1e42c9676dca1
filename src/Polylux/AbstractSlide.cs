using System;
using GarsaZo.Generals.Debugging;
using UnityEngine;
using UnityEngine.Events;

namespace Polylux
{
    [Serializable]
    public class SlideEvent : UnityEvent<AbstractSlide> {}
    
    /// <summary>
    /// AbstractSlide represents a contextuall part of your UI. Think of it as a Scene or better
    /// as a Screen. Basically it is at some point the visible part right to your eyes. 
    /// 
    /// This slides can be transitioned and chained together in a structured way, seting context information down from parent to
    /// child and getting them back.It helps you to create efficient and complex UI interattions easly.
    /// 
    /// <para>
    /// "Position" Ordering in the Hierachy: You always want at least 2 slide in the hierarchy. One (the root), the initial one, that should be shown when the slide is ready, just becaus
    /// you need an initital state and one Stock Slide, which holds all the mothballed screens. This "hidden" screen next
    /// to your UIRoot is in between the UIRoot and your visble UI objects. This is also important for your scene, if you
    /// want to show a slide in front of your other UI.
    /// </para>
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class AbstractSlide : MonoBehaviour, ISlideAwakeReceiver {
        private UIRootContext uiContext;
		
		private AbstractSlide parentSlide = null;

        [SerializeField]
		private SlideEvent onFocus = new SlideEvent();
        [SerializeField]
        private SlideEvent onLeaveFocus = new SlideEvent();
        [SerializeField]
        private SlideEvent onRegainFocus = new SlideEvent();

        private SlideEvent beforeFocus = new SlideEvent();
		private SlideEvent beforeLeaveFocus = new SlideEvent();
		private SlideEvent beforeRegainFocus = new SlideEvent();

		private UnityEvent onClose = new UnityEvent();

		/// <summary>
		/// Call when you want to SwitchBakc to your parent Slide. SwitchBack is Called on this slide,
		/// and the elements are handeld.
		/// </summary>

		public void SwitchBack () {
			beforeLeaveFocus.Invoke(parentSlide);
			onLeaveFocus.Invoke(parentSlide);
			uiContext.SlidesOnCanvas.Remove(this);
			Close();
			if (parentSlide != null) {
				parentSlide.gameObject.SetActive(true);
				uiContext.CurrentSlide = parentSlide;
				parentSlide.beforeRegainFocus.Invoke(this);
				parentSlide.onRegainFocus.Invoke(this);
			}
		}		

		public void SwitchBackWithoutRegainFocus () {
			beforeLeaveFocus.Invoke(parentSlide);
			onLeaveFocus.Invoke(parentSlide);
			uiContext.SlidesOnCanvas.Remove(this);
			Close();
			if (parentSlide != null) {
				parentSlide.gameObject.SetActive(true);
				uiContext.CurrentSlide = parentSlide;
				parentSlide.beforeRegainFocus.Invoke(this);
			}
		}

		public void SwitchBackTo (AbstractSlide slide) {

			int dist = this.DistanceTo(slide);
			if (dist == -1) {
				SwitchTo(slide);
			}

            AbstractSlide current = this;
			for (int i = 0; i < dist; i++) {
				AbstractSlide next = current.parentSlide;
				current.SwitchBack();
				current = next;
			}
		}

		public void SwitchTo (AbstractSlide slide) {
        	
			beforeLeaveFocus.Invoke(slide);
			onLeaveFocus.Invoke(slide);

			SetupPosition(slide.transform);
			
			slide.parentSlide = this;
			slide.gameObject.SetActive(true);
			
			uiContext.SlidesOnCanvas.Add(slide);
			uiContext.CurrentSlide = slide;
			
			slide.beforeFocus.Invoke(this);
			slide.onFocus.Invoke(this);
			

			
        }

		/// <summary>
		/// Called when this Slide represents the visible part. Is also called as visibles part and the background are
		/// switched.
		/// </summary>
		internal UnityEvent OnDestroyEvent { get { return onClose; } }
		internal SlideEvent OnFocusEvent { get { return onFocus; } }
		internal SlideEvent OnRegainFocusEvent { get { return onRegainFocus; } }
		internal SlideEvent OnLeaveFocusEvent { get { return onLeaveFocus; } }

		internal UIRootContext UIContext { get {return uiContext; } set {uiContext = value;} }


		public SlideEvent BeforeFocusEvent { get { return beforeFocus; } }
		public SlideEvent BeforeLeaveFocusEvent { get { return beforeLeaveFocus; } }
		public SlideEvent BeforeRegainFocusEvent { get { return beforeRegainFocus; } }


		public void AwakeSlide()
		{
			var receivers = gameObject.GetComponents<ISlideAwakeReceiver>();
			for (int i = 0; i < receivers.Length; i++) {

				if (receivers[i] != this)
					receivers[i].AwakeSlide();
			}
		}

		private void SetupPosition(Transform transform) {
			transform.SetParent(uiContext.RectTransf, false);
			transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
			transform.localRotation = Quaternion.identity;
		}

		private void Close() {
			gameObject.SetActive(false);
		    transform.SetParent(uiContext.Stock.transform, false);
		}

		/// <summary>
		/// Calculates the number of Slides between other and this slide (both inclusive).
		/// If the slide is not an ancester or the same slide it return -1.
		/// </summary>
		/// <returns>The distance to other.</returns>
		/// <param name="slide">Slide.</param>
		public int DistanceTo (AbstractSlide slide) {
			int dist = 0;
			AbstractSlide cur = this;
			while(cur != null) {
				if (cur == slide)
					return dist;
				cur = cur.parentSlide;
				dist++;
			}
			return -1;
		}

    }
}
