/*
 * Log severities in rising order; Info is the default zero value.
 */
namespace Fungus
{
	/// <summary>
	/// The type of Debug Log entry.
	/// </summary>
	public enum DebugLogType
	{
		Info,
		Warning,
		Error
	};
}
