using UnityEngine;

namespace Renravio.Levels
{
	/// <summary>
	/// Interface for translating touch and drag events into meaningful drawing co-ordinates.
	/// </summary>
	public interface IDrawingInputProcessor
	{
		/// <summary>
		/// Gets the tool.
		/// </summary>
		DrawingTools Tool { get; }

		/// <summary>
		/// Selects the tool.
		/// </summary>
		/// <param name="tool">The tool.</param>
		void SelectTool(DrawingTools tool);

		/// <summary>
		/// Pencil down operation.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		void OnPencilDown(Vector2 coordWorld);

		/// <summary>
		/// Pencil drag operation.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		void OnPencilDraw(Vector2 coordWorld);

		/// <summary>
		/// Pencil up operation.
		/// </summary>
		/// <param name="coordWorld">The coordinate world.</param>
		void OnPencilUp(Vector2 coordWorld);

		/// <summary>
		/// Called when the pencil operation has to be canceled.
		/// </summary>
		void OnPencilCancel();
	}
}
