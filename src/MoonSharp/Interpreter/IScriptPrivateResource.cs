/*
 * A read-only OwnerScript property, so ownership cannot be changed through this interface.
 */
namespace MoonSharp.Interpreter
{
	/// <summary>
	/// Implemented by resources which belong to a single script.
	/// </summary>
	public interface IScriptPrivateResource
	{
		Script OwnerScript { get; }
	}
}
