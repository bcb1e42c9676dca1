using System;

namespace MoonSharp.Interpreter.Interop.BasicDescriptors
{
	/// <summary>
	/// Interface for a MethodMember which guarantees it can be overloaded
	/// </summary>
	public interface IOverloadableMemberDescriptor : IMemberDescriptor
	{
		/// <summary>
		/// Executes the memberwith the specified parameters (implementers will check they work with the instance object,
		/// though)...
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="args">The arguments.</param>
		/// <returns></returns>
		DynValue Execute(Script script, object obj, ScriptExecutionContext context, CallbackArguments args);

		/// <summary>
		/// Method is an extension methods. The type here is the type being extended.
		/// </summary>
		Type ExtensionMethodType { get; }

		/// <summary>
		/// Gets the parameters for this overload
		/// </summary>
		ParameterDescriptor[] Parameters { get; }

		/// <summary>
		/// Gets the type of the element of the vararg parameter if this method is vararg
		/// </summary>
		Type VarArgsArrayType { get; }

		/// <summary>
		/// Gets the type of the elements of the vararg array.
		/// </summary>
		Type VarArgsElementType { get; }

		/// <summary>
		/// Gets the descriminant string used to sort overloaded methods. Sorting by discriminant  ensures improved
		/// resolution rules (i.e. overloaded between double and float needs float to be checked after double,
		/// otherwise a double will always overload a float).
		/// </summary>
		string SortDiscriminant { get; }
	}
}
