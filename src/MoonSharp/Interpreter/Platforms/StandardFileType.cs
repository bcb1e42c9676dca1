namespace MoonSharp.Interpreter.Platforms
{
	/// <summary>
	/// An enumeration listing the standard file types
	/// </summary>
	public enum StandardFileType
	{
		/// <summary>
		/// Standard input. Bijection to Lua "stdin"
		/// </summary>
		StdIn,
		/// <summary>
		/// Standard output. Bijection to Lua "stdout"
		/// </summary>
		StdOut,
		/// <summary>
		/// Standard error stream. Bijection to Lua "stderr"
		/// </summary>
		StdErr
	}
}
