namespace MoonSharp.Interpreter.Interop.BasicDescriptors
{
	/// <summary>
	/// Interface for descriptors which can be automatically wired to a table
	/// </summary>
	public interface IWireableDescriptor
	{
		/// <summary>
		/// Prepares this descriptor to be wired to the specified table.
		/// This method should do any setup needed to avoid throwing exceptions while wiring takes place;
		/// setting up all potential fields necessary in the table and doing late-initialization of automatically
		/// computed descriptors should be performed by this function.
		/// </summary>
		/// <param name="t">The t.</param>
		void PrepareForWiring(Table t);
	}
}
