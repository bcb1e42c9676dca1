/*
 * Enumerates transitions between screens, grouped by flow, with many flows split into Begin, Load,
 * Wait and End steps; values count up from InitGame 0 to ReplayCredits 26, so inserting one
 * renumbers all after it.
 */
namespace Renravio.Transitions
{
	/// <summary>
	/// Possible transitions between game screens
	/// </summary>
	public enum TransitionEnum
	{
		InitGame = 0,
		FirstStart,
		NormalStart,

		ShowLoadingScreen,
		HideLoadingScreen,

		BeginPlayLaunch,
		WaitPlayLaunch,
		EndPlayLaunch,

		BeginPlayIntro,
		WaitPlayIntro,
		EndPlayIntro,

		BeginPlayCredits,
		EndPlayCredits,

		MapEnter,
		BeginMapEnter,
		LoadMapEnter,
		EndMapEnter,

		MapExit,

		LevelEnter,
		BeginLevelEnter,
		LoadLevelEnter,
		EndLevelEnter,

		LevelExit,
		LevelCanceled,

		DiggingEvent,

		ReplayIntro,
		ReplayCredits,
	}
}
