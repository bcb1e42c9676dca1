/*
 * Single callback contract, OnNextLineEvent, with no arguments or return value.
 */
namespace Fungus
{
	/// <summary>
	/// Implemented by classes wishing to listen for dialog input events.
	/// </summary>
	public interface IDialogInputListener 
	{
		void OnNextLineEvent();
	}
}
