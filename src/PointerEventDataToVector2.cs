/*
 * Forwards a pointer event's current raycast hit as a Vector2, dropping z, through an inspector
 * event.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class PointerEventDataToVector2 : MonoBehaviour
{

	#region nested types

	/// <summary>
	/// A concrete subclass is needed because Unity cannot serialize the generic UnityEvent
	/// directly.
	/// </summary>
	[Serializable]
	private class Vector2Event : UnityEvent<Vector2>{}

	#endregion
	
	[SerializeField]
	private Vector2Event onPointerEventData;

	public void OnPointerEventData(UnityEngine.EventSystems.BaseEventData data)
	{

		onPointerEventData.Invoke((Vector2)(data as UnityEngine.EventSystems.PointerEventData).pointerCurrentRaycast.worldPosition);

	}
}
