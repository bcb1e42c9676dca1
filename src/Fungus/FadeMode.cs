/*
 * Fade by Alpha or by Color; Alpha is the zero default.
 */
namespace Fungus
{
	/// <summary>
	/// Fading mode.
	/// </summary>
	public enum FadeMode
	{
		Alpha,
		Color
	}
}
