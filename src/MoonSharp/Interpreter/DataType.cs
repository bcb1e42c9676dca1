/*
 * Script value kinds in declared order; Nil is zero, so default(DataType) is Nil.
 */
namespace MoonSharp.Interpreter
{
	/// <summary>
	/// Type of a script value.
	/// </summary>
	public enum DataType
	{
		Nil,
		Void,
		Boolean,
		Number,
		String,
		Function,
		Table,
		Tuple,
		UserData,
		Thread,
		ClrFunction,
		TailCallRequest,
		YieldRequest
	}
}
