/*
 * Only two states; the zero value Idle is what an unset field holds.
 */
namespace Fungus
{
	/// <summary>
	/// Execution state of a Block.
	/// </summary>
	public enum ExecutionState
	{
		Idle,
		Executing
	}
}
