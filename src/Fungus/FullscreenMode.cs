/*
 * Three choices, with Toggle as the zero default for unset fields.
 */
namespace Fungus
{
	/// <summary>
	/// Fullscreen toggling mode.
	/// </summary>
	public enum FullscreenMode
	{
		Toggle,
		Fullscreen,
		Windowed
	}
}
