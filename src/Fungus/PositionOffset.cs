/*
 * None is zero; the other two name a left or right offset.
 */
namespace Fungus
{
	/// <summary>
	/// Position offset options used by the Portrait module.
	/// </summary>
	public enum PositionOffset
	{
		None,
		OffsetLeft,
		OffsetRight
	}
}
