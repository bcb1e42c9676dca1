/*
 * Pairs get and set access to standard text with a read-only description and string id.
 */
namespace Fungus
{
	/// <summary>
	/// Interface for objects that support localisation.
	/// </summary>
	public interface ILocalizable 
	{
		string GetStandardText();

		void SetStandardText(string standardText);

		string GetDescription();

		string GetStringId();
	}
}
