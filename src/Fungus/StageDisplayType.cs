/*
 * Extends the basic display choices with swapping and two portrait-dimming options.
 */
namespace Fungus
{
	/// <summary>
	/// Portrait display status for character methods.
	/// </summary>
	public enum StageDisplayType
	{
		None,
		Show,
		Hide,
		Swap,
		MoveToFront,
		UndimAllPortraits,
		DimNonSpeakingPortraits
	}
}
