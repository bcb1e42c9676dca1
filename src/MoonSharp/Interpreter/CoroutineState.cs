/*
 * Six states; Main is zero, so unset values read as Main.
 */
namespace MoonSharp.Interpreter
{
	/// <summary>
	/// State of a coroutine.
	/// </summary>
	public enum CoroutineState
	{
		Main,
		NotStarted,
		Suspended,
		ForceSuspended,
		Running,
		Dead
	}
}
