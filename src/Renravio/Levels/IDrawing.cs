using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
	/// <summary>
	/// Interface for a drawing log. The implementing object keeps track of all primitives that are
	/// drawn and removed to allow for an undo feature.
	/// </summary>
	public interface IDrawing
	{
		/// <summary>
		/// Gets all primitives on the screen.
		/// </summary>
		List<IPrimitive> Primitives { get; }

		/// <summary>
		/// Gets the first primitive that is recognized as the 'next one'.
		/// </summary>
		IPrimitive NextPrimitive { get; }

		/// <summary>
		/// Gets the last primitive that is on the screen.
		/// </summary>
		IPrimitive LastPrimitive { get; }

		/// <summary>
		/// Sets the start point.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		/// <param name="tool">The tool.</param>
		void SetStartPoint(Vector2 coordWorld, DrawingTools tool);

		/// <summary>
		/// Drags the end point.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		void DragEndPoint(Vector2 coordWorld);

		/// <summary>
		/// Sets the end point.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		void SetEndPoint(Vector2 coordWorld);

		/// <summary>
		/// Aborts current drawing.
		/// </summary>
		void CancelToolAction();

		/// <summary>
		/// Removes the last added primitive.
		/// </summary>
		void Undo();

		/// <summary>
		/// Clears this instance.
		/// </summary>
		void Clear();
	}
}
