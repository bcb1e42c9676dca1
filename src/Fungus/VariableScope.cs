/*
 * Private is the zero value, so unset fields default to private scope.
 */
namespace Fungus
{
	/// <summary>
	/// Scope of a variable.
	/// </summary>
	public enum VariableScope 
	{
		Private,
		Public
	}
}
