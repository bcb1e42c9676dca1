/*
 * Enumerates timer event kinds for screens; only Done exists, fixed at 0.
 */
namespace Renravio.Transitions
{
	/// <summary>
	/// Timer events can have more specific meanings
	/// </summary>
	public enum TimedScreenEvents
	{
		Done = 0,
	}
}
