using System;

namespace MoonSharp.Interpreter
{
	/// <summary>
	/// Flags used in type validation
	/// </summary>
	[Flags]
	public enum TypeValidationFlags
	{
		/// <summary>
		/// No flags
		/// </summary>
		None = 0,
		/// <summary>
		/// Allows nil values to be accepted
		/// </summary>
		AllowNil = 0x1,
		/// <summary>
		/// Allows type conversion
		/// </summary>
		AutoConvert = 0x2,
		/// <summary>
		/// Default: allows type conversion
		/// </summary>
		Default = AutoConvert
	}
}
