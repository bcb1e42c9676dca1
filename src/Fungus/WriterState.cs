/*
 * Invalid is zero, so an unassigned state reads Invalid, not Start.
 */
namespace Fungus
{
	/// <summary>
	/// Operating states of the writer object.
	/// </summary>
	public enum WriterState
	{
		Invalid,
		Start,
		Pause,
		Resume,
		End
	}
}
