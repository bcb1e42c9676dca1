using System;

namespace MoonSharp.Interpreter.Interop
{
	/// <summary>
	/// Interface for types providing a IUserDataDescriptor lazily
	/// </summary>
	public interface IGeneratorUserDataDescriptor : IUserDataDescriptor
	{
		/// <summary>
		/// Called by the TypeDescriptorRegistry when a type is about to be registered,
		/// providing the "real" IUserDataDescriptor that will describe it. This can avoid
		/// performing every computation until a type is registered at run-time, providing
		/// lighter startup (and/or a way to pre-register types in a extremely low-cost way).
		/// </summary>
		IUserDataDescriptor Generate(Type type);
	}
}
