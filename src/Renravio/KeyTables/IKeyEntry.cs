/*
 * Declares the contract for table entries that expose their key and fill in keys and references
 * through an ITableProvider; both callbacks take the entry by ref, so a struct entry is changed in
 * place, not as a copy.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// A generic interface for key entries (dictionary entries).
	/// </summary>
	/// <typeparam name="TIndexEntry"></typeparam>
	/// <typeparam name="TKey"></typeparam>
	public interface IKeyEntry<TIndexEntry, TKey>
	{
		TKey EntryKey { get; }

		void OnFillKey(ref TIndexEntry entry, ITableProvider<TKey> provider);

		void OnFillReferences(ref TIndexEntry entry, ITableProvider<TKey> provider);
	}
}
