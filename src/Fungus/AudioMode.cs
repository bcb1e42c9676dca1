/*
 * Two audio choices, with Beeps as the zero default for unset fields.
 */
namespace Fungus
{
	/// <summary>
	/// Playback mode in the Say command.
	/// </summary>
	public enum AudioMode
	{
		Beeps,
		SoundEffect
	}
}
