namespace MoonSharp.Interpreter.Interop
{
	/// <summary>
	/// A custom interface which can assign a table to an object faster than the default MoonSharp behavior.
	/// MoonSharp defines a default implementation for objects not implementing this interface. This will speed-up a bit the assignment between
	/// Lua tables and CLR objects, without the need of MoonSharp users to implement such an inteface. Manual implementation of this interface
	/// can provide only a moderate performance boost over default MoonSharp behavior.
	/// </summary>
	public interface IPropertyTableAssigner
	{
		/// <summary>
		/// Assigns the properties in the specified MoonSharp Table to the corresponding properties/field/variables
		/// of the specified object. *UNCHECKED* indicates that the caller (MoonSharp) guarantees that:
		/// 1) the table is not null
		/// 2) the object is not null
		/// And the callee is NOT required to do those checks anymore.
		/// </summary>
		/// <param name="o">The object whose members will be assigned</param>
		/// <param name="data">The data to be assigned</param>
		void AssignObjectUnchecked(object o, Table data);
	}
}
