/*
 * Declares an internal hook that produces an upvalue SymbolRef for a symbol within a
 * BuildTimeScope.
 */
namespace MoonSharp.Interpreter.Execution
{
	internal interface IClosureBuilder
	{
		SymbolRef CreateUpvalue(BuildTimeScope scope, SymbolRef symbol);
	}
}
