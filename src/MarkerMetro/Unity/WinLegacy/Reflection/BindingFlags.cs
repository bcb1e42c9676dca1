/*
 * Binding options for a reflection wrapper, with Default as the zero value.
 */
using System;

namespace MarkerMetro.Unity.WinLegacy.Reflection
{
	[Flags]
	public enum BindingFlags
	{
		Default = 0,
		Public = 1,
		Instance = 2,
		InvokeMethod = 16,
		NonPublic = 4,
		Static = 32,
		FlattenHierarchy = 64,
		DeclaredOnly = 128,
		IgnoreCase = 8
	}
}
