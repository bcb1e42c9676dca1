/*
 * Enumerates stage spots; the four directional ones have fixed values 0 to 3.
 */
namespace Renravio.Dialogs
{
	/// <summary>
	/// Possible spots where characters can be placed. These are relative to the center of the screen
	/// when the screen is reset.
	/// </summary>
	public enum StageSpot
	{
		Left = 0,
		Right = 1,
		Bottom = 2,
		Top = 3,
		/// <summary>
		/// Implicitly follows Top, so Special1 is 4, Special2 5 and Special3 6.
		/// </summary>
		Special1,
		Special2,
		Special3,
	}
}
