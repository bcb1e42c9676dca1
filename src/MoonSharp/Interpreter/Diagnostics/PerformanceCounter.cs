namespace MoonSharp.Interpreter.Diagnostics
{
	/// <summary>
	/// Type of performance counters
	/// </summary>
	public enum PerformanceCounterType
	{
		/// <summary>
		/// A performance counter counting memory allocation. Actual memory allocated may not reflect the measure
		/// because of garbage collections during the measured period.
		/// </summary>
		MemoryBytes,
		/// <summary>
		/// A performance counter measuring time elapsed.
		/// Precision is implementation dependent and varies between platforms.
		/// </summary>
		TimeMilliseconds
	}

	/// <summary>
	/// Enumeration of all the counters used to measure performance.
	/// </summary>
	public enum PerformanceCounter
	{
		/// <summary>
		/// Counter measuring time for AST nodes creation.
		/// </summary>
		AstCreation,

		/// <summary>
		/// Counter measuring time for script lexing,parsing and byte-code generation.
		/// </summary>
		Compilation,

		/// <summary>
		/// Counter measuring time for actual script execution. As the script may yield , this could require several measurements.
		/// </summary>
		Execution,

		/// <summary>
		/// Counter measuring time for adapters generation - strong proxies.
		/// </summary>
		AdaptersCompilation,

		/// <summary>
		/// Enumeration terminator. Not a valid performance counter.
		/// </summary>
		LastValue
	}
}
