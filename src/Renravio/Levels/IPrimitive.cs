using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
	/// <summary>
	/// Interface for all kinds of drawn lines.
	/// </summary>
	public interface IPrimitive
	{
		/// <summary>
		/// Called when a point has changed.
		/// </summary>
		event Action<int> onPointChanged;

		/// <summary>
		/// Gets the points.
		/// </summary>
		List<Vector2> Points { get; }

		/// <summary>
		/// Gets the <see cref="Vector2"/> with the specified index.
		/// </summary>
		Vector2 this[int i] { get; }

		/// <summary>
		/// Sets an individual point
		/// </summary>
		void SetPoint(Vector2 point, int index);
	}
}
