/*
 * Enumerates the map drawing tools; after None they count up from 1 (Dig 1, LineSegment 2, and on
 * to Point 8), while CloseMenu sits apart at 100, so tools added after Point never collide with
 * it.
 */
namespace Renravio.Levels
{
	/// <summary>
	/// All kinds of drawing tools supported.
	/// </summary>
	public enum DrawingTools
	{
		/// <summary>
		/// Being 0, None is what default(DrawingTools) and an unassigned field of this type hold.
		/// </summary>
		None = 0,
		/// <summary>
		/// Digging a hole.
		/// </summary>
		Dig,

		/// <summary>
		/// Line is constructed by a start and an end point.
		/// </summary>
		LineSegment,

		/// <summary>
		/// Ray extends from a start to infinity.
		/// </summary>
		HalfLine,

		/// <summary>
		/// Full line expended both directions to infinity.
		/// </summary>
		Line,

		/// <summary>
		/// Circle has center and radius.
		/// </summary>
		Circle,

		/// <summary>
		/// Earaser to erase shapes that have been drawn so far.
		/// </summary>
		Erazer,

		/// <summary>
		/// Undo, to remove the most recently added shape.
		/// </summary>
		Undo,

		/// <summary>
		/// This tool lets you draw single free style dots.
		/// </summary>
		Point,

		/// <summary>
		/// Close the drawing menu and revert unconfirmed drawing primitives.
		/// </summary>
		CloseMenu = 100
	}
}
