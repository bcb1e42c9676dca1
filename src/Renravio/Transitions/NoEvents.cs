/*
 * Declares an enum with no members.
 */
namespace Renravio.Transitions
{
	public enum NoEvents
	{
	}
}
