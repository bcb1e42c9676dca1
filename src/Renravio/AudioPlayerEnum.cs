/*
 * Declares one audio player entry, MUSIC, whose value is taken from a constant in another
 * namespace.
 */
namespace Renravio
{
	public enum AudioPlayerEnum
	{
		MUSIC = Oogatron.TableIndex.FaderTable
	}
}
