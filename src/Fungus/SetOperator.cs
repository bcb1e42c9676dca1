namespace Fungus
{
	/// <summary>
	/// Actions that can be performed on a variable.
	/// </summary>
	public enum SetOperator 
	{
		/// <summary> Valid for boolean, integer, float and string types. </summary>
		Assign,
		/// <summary> Valid for boolean type. </summary>
		Negate,
		/// <summary> Valid for float, integer and string types. </summary>
		Add,
		/// <summary> Valid for float and integer types. </summary>
		Subtract,
		/// <summary> Valid for float and integer types. </summary>
		Multiply,
		/// <summary> Valid for float and integer types. </summary>
		Divide
	}
}
