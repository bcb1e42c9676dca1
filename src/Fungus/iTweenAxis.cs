namespace Fungus
{
	/// <summary>
	/// Per-axis options for iTween commands.
	/// </summary>
	public enum iTweenAxis
	{
		/// <summary>
		/// Don't apply any animation on the axis.
		/// </summary>
		None,
		/// <summary>
		/// Apply animation on the X axis.
		/// </summary>
		X,
		/// <summary>
		/// Apply animation on the Y axis.
		/// </summary>
		Y,
		/// <summary>
		/// Apply animation on the Z axis.
		/// </summary>
		Z
	}
}
