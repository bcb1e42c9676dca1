/*
 * Declares the contract for components bound to an AbstractSlide, exposing that slide and
 * receiving focus callbacks: on gaining focus with the previous slide, on losing it with the new
 * one, and on regaining it from a finished child.
 */
namespace Polylux.Behaviours
{
	/// <summary>
	/// This interface says a component is a SlideBehaviour
	/// </summary>
	public interface ISlideBehaviour
	{

		AbstractSlide MySlide { get; }


		/// <summary>
		/// Slide is getting the current focus.
		/// </summary>
		void OnFocus(AbstractSlide oldSlide);

		/// <summary>
		/// Slide is losing the current focus.
		/// </summary>
		void OnLeaveFocus(AbstractSlide newFocus);

		/// <summary>
		/// Child slide has finished and this slide regains the focus.
		/// </summary>
		void OnRegainFocus(AbstractSlide childFocus);
	}
}
