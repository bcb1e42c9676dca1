/*
 * Declares a minimal keyed-table contract: a read/write indexer by key, an entry Count, and a key
 * presence test.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// Generic interface for key tables (Dictionaries)
	/// </summary>
	/// <typeparam name="TKey"></typeparam>
	/// <typeparam name="TEntry"></typeparam>
	public interface IDict<TKey, TEntry>
	{
		TEntry this[TKey i] { get; set; }

		int Count { get; }

		bool ContainsKey(TKey k);
	}
}
