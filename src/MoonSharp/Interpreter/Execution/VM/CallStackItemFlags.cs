/*
 * Declares internal bit flags for call stack entries, meant to be combined bitwise.
 */
using System;
using MoonSharp.Interpreter.Debugging;

namespace MoonSharp.Interpreter.Execution.VM
{
	[Flags]
	internal enum CallStackItemFlags
	{
		None = 0,
		EntryPoint = 0x01,
		/// <summary>
		/// Equals 0x03, so a test for the EntryPoint bit (0x01) also matches it, as it does
		/// CallEntryPoint (0x05).
		/// </summary>
		ResumeEntryPoint = 0x02 | EntryPoint,
		CallEntryPoint = 0x04 | EntryPoint,
		TailCall = 0x10,
		MethodCall = 0x20,
	}
}
