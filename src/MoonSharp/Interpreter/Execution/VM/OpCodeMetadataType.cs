namespace MoonSharp.Interpreter.Execution.VM
{
	/// <summary>
	/// Types of byte-code metadata
	/// </summary>
	public enum OpCodeMetadataType
	{
		/// <summary>
		/// Function ignores its parameters (it's the root function of a chunk)
		/// </summary>
		ChunkEntrypoint,
		/// <summary>
		/// Function uses the passed parameters (it's a normal, baked function)
		/// </summary>
		FunctionEntrypoint,
	}
}
