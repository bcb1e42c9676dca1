namespace MoonSharp.Interpreter.Interop.BasicDescriptors
{
	/// <summary>
	/// Interface for descriptors which can be preoptimized after all the members are registered
	/// </summary>
	public interface IOptimizableDescriptor
	{
		/// <summary>
		/// Called when the descriptor should preoptimize itself. This is never called more than once, and only
		/// AFTER all the members registration has been performed.
		/// </summary>
		void Optimize();
	}
}
