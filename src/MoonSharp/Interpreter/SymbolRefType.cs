using MoonSharp.Interpreter.Debugging;
using MoonSharp.Interpreter.Execution;
using MoonSharp.Interpreter.Loaders;

namespace MoonSharp.Interpreter
{
	/// <summary>
	/// Enumerated causes of a symbol being referred
	/// </summary>
	public enum SymbolRefType
	{
		/// <summary>
		/// The symbol is a local variable
		/// </summary>
		Local,

		/// <summary>
		/// The symbol is an upvalue
		/// </summary>
		Upvalue,

		/// <summary>
		/// The symbol is a global
		/// </summary>
		Global,

		/// <summary>
		/// The symbol is an automatically specified first-parameter global env table
		/// </summary>
		DefaultEnv,
	};

}
