using System;

namespace Fungus
{
	/// <summary>
	/// Comparison operators for boolean, int, float and string types.
	/// </summary>
	public enum CompareOperator
	{
		/// <summary> Boolean, integer, float and string types. </summary>
		Equals,
		/// <summary> Boolean, integer, float and string types. </summary>
		NotEquals,
		/// <summary> Integer and float types. </summary>
		LessThan,
		/// <summary> Integer and float types. </summary>
		GreaterThan,
		/// <summary> Integer and float types. </summary>
		LessThanOrEquals,
		/// <summary> Integer and float types. </summary>
		GreaterThanOrEquals,
	}
}
