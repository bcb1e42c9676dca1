/*
 * Declares an internal contract for tree nodes that emit assignment code given a stack offset and
 * tuple index.
 */
using MoonSharp.Interpreter.Execution.VM;

namespace MoonSharp.Interpreter.Tree
{
	internal interface IVariable
	{
		void CompileAssignment(ByteCode bc, int stackofs, int tupleidx);
	}
}
