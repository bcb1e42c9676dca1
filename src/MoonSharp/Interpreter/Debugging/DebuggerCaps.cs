using System;
using MoonSharp.Interpreter.Execution;
using MoonSharp.Interpreter.Execution.VM;

namespace MoonSharp.Interpreter.Debugging
{
	/// <summary>
	/// Enumeration of the capabilities of a debugger
	/// </summary>
	[Flags]
	public enum DebuggerCaps
	{
		/// <summary>
		/// Indicates the debugger can debug source code in scripts which have associated source code
		/// </summary>
		CanDebugSourceCode = 0x01,
		/// <summary>
		/// Indicates the debugger can show a bytecode debug view
		/// </summary>
		CanDebugByteCode = 0x02,
		/// <summary>
		/// Indicates the <see cref="DebugService.SetByteCodeBreakPoint(string, int, bool)"/> method is supported
		/// </summary>
		HasLineBasedBreakpoints = 0x04,
	};
}
