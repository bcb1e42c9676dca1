/*
 * Base for drawing input processors attached to an IDrawing component. Awake fetches the drawing
 * plus the UI and level services for subclasses. Subclasses implement the pencil callbacks and
 * tool selection and keep the current tool in tool.
 */
using UnityEngine;
using Renravio.Services;
using GarsaZo.ServiceLoader;


namespace Renravio.Levels
{
	[RequireComponent(typeof(IDrawing))]
	public abstract class AbstractDrawingInputProcessor : MonoBehaviour , IDrawingInputProcessor
	{
		protected IDrawing drawing;
		protected UIService uiService;
		protected LevelService levelService;

		protected DrawingTools tool;

		public DrawingTools Tool
		{
			get {
				return tool;
			}
		}

		protected virtual void Awake ()
		{
			drawing = GetComponent<IDrawing> ();
			uiService = ServiceLocator.Instance.GetService<UIService> ();
			levelService = ServiceLocator.Instance.GetService<LevelService> ();
		}

		public abstract void OnPencilCancel ();

		public abstract void OnPencilDown (Vector2 coordWorld);

		public abstract void OnPencilDraw (Vector2 coordWorld);

		public abstract void OnPencilUp (Vector2 coordWorld);

		public abstract void SelectTool (DrawingTools tool);

		protected bool IsDraggableTool (){
			// Only tools outside this list count as draggable, so any enum value not listed here
			// is treated as draggable.
			switch(tool)
			{
			case DrawingTools.None:
			case DrawingTools.Erazer:
			case DrawingTools.Point:
			case DrawingTools.Undo:
			case DrawingTools.Dig:
				return false;
			default:
				return true;

			}
		}
	}
}
