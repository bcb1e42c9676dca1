/*
 * Holds Invalid, a -1 sentinel that lies outside every zero-based table index.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// Constants for index of key tables
	/// </summary>
	public static class Index
	{
		public const int Invalid = -1;
	}
}
