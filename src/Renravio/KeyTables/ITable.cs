/*
 * Declares an index-addressed table contract: a read/write integer indexer plus an entry Count.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// An interface for tables
	/// </summary>
	public interface ITable<TEntry>
	{
		TEntry this[int i]
		{
			get;
			set;
		}

		int Count { get; }
	}
}
