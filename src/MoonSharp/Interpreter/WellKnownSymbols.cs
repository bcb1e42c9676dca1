namespace MoonSharp.Interpreter
{
	/// <summary>
	/// Constants below should not appear elsewhere in the code.
	/// Every well-known symbol used in the project should appear here instead as a constant, and NEVER used with a
	/// string literal somewhere else.
	/// </summary>
	public static class WellKnownSymbols
	{
		/// <summary>
		/// The identifier which symbolizes a variable length parameter call
		/// </summary>
		public const string VARARGS = "...";

		/// <summary>
		/// The global environment symbol
		/// </summary>
		public const string ENV = "_ENV";
	}
}
