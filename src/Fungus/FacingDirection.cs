/*
 * None comes first, so an unassigned direction reads as None, not Left.
 */
namespace Fungus
{
	/// <summary>
	/// Direction a character is facing.
	/// </summary>
	public enum FacingDirection
	{
		None,
		Left,
		Right
	}
}
