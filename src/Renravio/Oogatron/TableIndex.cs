using System;

namespace Renravio.Oogatron
{
	/// <summary>
	/// Definitions of all the indices used in the preparse algorithm
	/// </summary>
	public static class TableIndex
	{
		/// <summary>
		/// Index into the table of various clip definitions.
		/// </summary>
		public const int
			ClipTable = 0;

		/// <summary>
		/// Index into the expression table.
		/// </summary>
		public const int
			LayerTable = 1;

		/// <summary>
		/// Index into the volumes of all unique snippet voices.
		/// </summary>
		public const int
			VolumeTable = 2;

		/// <summary>
		/// Index into the fader switches
		/// </summary>
		public const int
			FaderTable = 3;

		/// <summary>
		/// The total number of indices
		/// </summary>
		public const int
			Count = 4;
	}
}
