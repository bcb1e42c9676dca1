using UnityEngine;

namespace Renravio.Levels
{
	/// <summary>
	/// Interface for implementing an observer on primitives
	/// </summary>
	public interface IPrimitiveObserver
	{
		/// <summary>
		/// Gets the primitive being observed.
		/// </summary>
		IPrimitive Primitive { get; }
	}
}
