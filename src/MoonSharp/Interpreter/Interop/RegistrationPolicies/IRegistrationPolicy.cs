using System;
using MoonSharp.Interpreter.Interop.BasicDescriptors;

namespace MoonSharp.Interpreter.Interop.RegistrationPolicies
{
	/// <summary>
	/// Interface for type registration policies
	/// </summary>
	public interface IRegistrationPolicy
	{
		/// <summary>
		/// Handles the registration of a new descriptor
		/// </summary>
		/// <param name="newDescriptor">The new descriptor.</param>
		/// <param name="oldDescriptor">The old descriptor.</param>
		/// <returns>
		/// Either the <see paramref="newDescriptor"/>, <see paramref="oldDescriptor"/>, or a
		/// new descriptor which includes members from both.
		/// </returns>
		IUserDataDescriptor HandleRegistration(IUserDataDescriptor newDescriptor, IUserDataDescriptor oldDescriptor);

		/// <summary>
		/// Called before auto-registering a type. Should return false if the user
		/// does not want to register this type
		/// </summary>
		bool AllowTypeAutoRegistration(Type type);
	}
}
