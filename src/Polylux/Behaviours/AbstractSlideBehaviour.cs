using GarsaZo.Generals.Debugging;
using UnityEngine;

namespace Polylux.Behaviours
{
    [RequireComponent(typeof(AbstractSlide))]
    public abstract class AbstractSlideBehaviour : MonoBehaviour, ISlideAwakeReceiver, ISlideBehaviour { 
    
#pragma warning disable 108
		private AbstractSlide slide;
#pragma warning disable 108

		public AbstractSlide MySlide { get { return slide; } }

		public virtual void AwakeSlide() {
			
			slide = GetComponent<AbstractSlide>();

			slide.BeforeFocusEvent.AddListener(OnFocus);
			
			slide.BeforeLeaveFocusEvent.AddListener(OnLeaveFocus);
			
			slide.BeforeRegainFocusEvent.AddListener(OnRegainFocus);
		}
		


		/// <summary>
		/// Invoked BEFORE the Focus Event on the target Slide.
		/// </summary>
		/// <param name="oldFocus">Old focus.</param>
		public abstract void OnFocus(AbstractSlide oldFocus);
		
		/// <summary>
		/// Invoked BEFORE the Leave Focus Event on the target Slide.
		/// </summary>
		/// <param name="newFocus">New focus.</param>
		public abstract void OnLeaveFocus(AbstractSlide newFocus);

		/// <summary>
		/// Invoked BEFORE the Regain Focus Event on the target Slide.
		/// </summary>
		/// <param name="childFocus">Child focus.</param>
		public abstract void OnRegainFocus(AbstractSlide childFocus);
	
	}

	public class AbstractSlideBehaviourAdapter : AbstractSlideBehaviour{
    
		public override void OnFocus(AbstractSlide oldFocus)
		{
		}

		public override void OnLeaveFocus(AbstractSlide newFocus)
		{
		}

		public override void OnRegainFocus(AbstractSlide childFocus)
		{
		}
	}
}
