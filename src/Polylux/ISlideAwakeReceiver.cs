namespace Polylux
{
	/// <summary>
	/// Interface for objects awaiting the awakening of their slide
	/// </summary>
	public interface ISlideAwakeReceiver
	{
		/// <summary>
		/// Called when the parenting slide awakens
		/// </summary>
		void AwakeSlide();
	}
}
