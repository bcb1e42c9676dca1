/*
 * None is the zero value, so an unset field holds None rather than Show.
 */
namespace Fungus
{
	/// <summary>
	/// Display status for Dialog, Command and Character methods.
	/// </summary>
	public enum DisplayType
	{
		None,
		Show,
		Hide,
		Replace,
		MoveToFront
	}
}
