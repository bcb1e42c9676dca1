/*
 * Access strategies from Reflection to Default; an unset value reads as Reflection, which is zero,
 * not as Default.
 */
namespace MoonSharp.Interpreter
{
	/// <summary>
	/// How CLR members are accessed from scripts.
	/// </summary>
	public enum InteropAccessMode
	{
		Reflection,
		LazyOptimized,
		Preoptimized,
		BackgroundOptimized,
		Hardwired,
		HideMembers,
		NoReflectionAllowed,
		Default
	}
}
