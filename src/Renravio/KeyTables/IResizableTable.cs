/*
 * Declares a table whose size can be changed through Resize, on top of ITable's indexer and Count.
 */
namespace Renravio.KeyTables
{
	/// <summary>
	/// Implementor can resize themselves at will.
	/// </summary>
	/// <typeparam name="TEntry"></typeparam>
	public interface IResizableTable<TEntry> : ITable<TEntry>
	{
		void Resize(int count);
	}
}
