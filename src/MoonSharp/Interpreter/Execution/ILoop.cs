/*
 * Declares an internal loop contract: emit break code into a ByteCode and answer IsBoundary.
 */
using MoonSharp.Interpreter.Execution.VM;

namespace MoonSharp.Interpreter.Execution
{
	internal interface ILoop
	{
		void CompileBreak(ByteCode bc);
		bool IsBoundary();
	}
}
