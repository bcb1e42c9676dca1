/*
 * Two delegate shapes taking params arguments, one untyped and one returning T.
 */
namespace MoonSharp.Interpreter
{
	public delegate object ScriptFunctionDelegate(params object[] args);

	public delegate T ScriptFunctionDelegate<T>(params object[] args);
}
