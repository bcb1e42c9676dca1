using System;

namespace Renravio.Oogatron
{
	/// <summary>
	/// Indices of the tables in the Oogatron database (see Database.Init)
	/// </summary>
	public static class TableIndex
	{
		/// <summary>
		/// Index into the table of various clip definitions.
		/// </summary>
		public const int
			ClipTable = 0;

		/// <summary>
		/// Index into the table of layers.
		/// </summary>
		public const int
			LayerTable = 1;

		/// <summary>
		/// Index into the table of volumes.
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
