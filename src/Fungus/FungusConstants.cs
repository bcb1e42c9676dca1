/*
 * Module options carry explicit values so stored numbers stay fixed under reordering; the
 * constants give the icon fade time, the version number and the default Block name.
 */
namespace Fungus
{
	public enum FungusModuleOptions
	{
		// Instruction says to use Fungus Global Variable tables
		UseGlobalVariables	= 0,	
		// Instruction says to use default Fungus Variable table
		UseFungusVariable	= 1,
		// Instruction says to use the current global/default local variable table
		NoFungusModule		= 2,
	}
	
	public static class FungusConstants
	{
		public const float ExecutingIconFadeTime = 0.5f;
		public const int CurrentVersion = 1;
		public const string DefaultBlockName = "New Block";
	}
}
