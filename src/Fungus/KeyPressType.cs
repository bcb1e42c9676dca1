/*
 * Three key phases; KeyDown is the zero default value.
 */
namespace Fungus
{
	/// <summary>
	/// Keyboard press types.
	/// </summary>
	public enum KeyPressType
	{
		KeyDown,
		KeyUp,
		KeyRepeat
	}
}
