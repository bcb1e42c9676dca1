/*
 * Turns pointer callbacks into pencil down, draw and up events carrying world positions. A stroke
 * continues only while the pointer stays inside the area; releasing after leaving it raises cancel
 * instead of pencil up.
 */
using UnityEngine;
using UnityEngine.Events;

using Renravio.Services;

using GarsaZo.Generals.Events;

namespace Renravio.UI
{
	// reads the diggingevent input and translates it into pencil events

	public class DrawingInputReceiver : MonoBehaviour
	{

		[SerializeField]
		private Vector2Event pencilDown;
		[SerializeField]
		private Vector2Event pencilDraw;
		[SerializeField]
		private Vector2Event pencilUp;

		[SerializeField]
		private UnityEvent cancel;

		private bool pointerInside;

		public void OnPointerDown(UnityEngine.EventSystems.BaseEventData data)
		{
			pencilDown.Invoke(GetPoint(data));
			// Any press starts a stroke, regardless of earlier leave events.
			pointerInside = true;
		}
		public void OnPointerDrag(UnityEngine.EventSystems.BaseEventData data)
		{
			if(pointerInside)
				pencilDraw.Invoke(GetPoint(data));			
		}
		public void OnPointerUp(UnityEngine.EventSystems.BaseEventData data)
		{
			if(pointerInside)
				pencilUp.Invoke(GetPoint(data));
			else
				cancel.Invoke();
		}
		public void OnPointerLeave(UnityEngine.EventSystems.BaseEventData data)
		{
			pointerInside = false;
		}
		public void OnPointerEnter(UnityEngine.EventSystems.BaseEventData data)
		{
			// Returning inside lets dragging resume the same stroke.
			pointerInside = true;
		}
		protected virtual Vector2 GetPoint(UnityEngine.EventSystems.BaseEventData data ){
			
			// The point comes from the current raycast hit, and the cast to Vector2 drops z.
			Vector3 p = (data as UnityEngine.EventSystems.PointerEventData).pointerCurrentRaycast.worldPosition;
			return (Vector2)p;
		
		}

	}

}
