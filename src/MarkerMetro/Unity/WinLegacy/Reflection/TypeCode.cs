/*
 * Type kinds listed with Byte as zero, a different order from System.TypeCode.
 */
namespace MarkerMetro.Unity.WinLegacy.Reflection
{
	public enum TypeCode
	{
		Byte,
		Int16,
		Int32,
		Int64,
		SByte,
		UInt16,
		UInt32,
		UInt64,
		Single,
		Double,
		Char,
		Boolean,
		String,
		DateTime,
		Decimal,
		Empty,
		DBNull,
		Object
	}

}
