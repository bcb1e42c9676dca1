/*
 * Enumerates the game screens; Loading is fixed at 0 and the rest count up from it (Dialog is 16),
 * so inserting a member renumbers all after it.
 */
namespace Renravio
{
	/// <summary>
	/// All kinds of game screens that exist in renravio
	/// </summary>
	public enum GameScreenEnum
	{
		Loading = 0,
		Launch,
		Intro,
		Menu,
		Settings,
		Credits,
		Reset,
		Rate,
		Map,
		Demo,
		UITools,
		Level,
		Instructions,
		Popup,
		Item,
		Help,
		Dialog
	}
}
