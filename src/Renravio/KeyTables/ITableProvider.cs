/*
 * Declares how a key's index is found in a numbered table: GetEntryIndex looks it up, and
 * AddEntryIndex adds it.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// An interface to retrieve the index of a value
	/// </summary>
	/// <typeparam name="TKey">The key type</typeparam>
	public interface ITableProvider<TKey>
	{
		int GetEntryIndex(int tableIndex, TKey entryKey);

		int AddEntryIndex(int tableIndex, TKey entryKey);
	}
}
