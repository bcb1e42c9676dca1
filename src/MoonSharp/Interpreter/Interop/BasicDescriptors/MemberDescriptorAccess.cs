using System;

namespace MoonSharp.Interpreter.Interop.BasicDescriptors
{
	/// <summary>
	/// Flags saying what's allowed on a member.
	/// </summary>
	[Flags]
	public enum MemberDescriptorAccess
	{
		/// <summary>
		/// The member should be marked as readable
		/// </summary>
		CanRead = 0x1,

		/// <summary>
		/// The member should be marked as writeable
		/// </summary>
		CanWrite = 0x2,

		/// <summary>
		/// The member should be marked as executable
		/// </summary>
		CanExecute = 0x4
	}
}
