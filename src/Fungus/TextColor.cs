/*
 * Default is zero; the other values set visibility, alpha or colour.
 */
namespace Fungus
{
	/// <summary>
	/// Status for text colour as set in the Say command.
	/// </summary>
	public enum TextColor
	{
		Default,
		SetVisible,
		SetAlpha,
		SetColor
	}

}
