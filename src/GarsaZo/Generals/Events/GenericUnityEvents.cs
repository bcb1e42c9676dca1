/*
 * Concrete serializable UnityEvent subclasses for bool and Vector2, so Unity can serialize them as
 * fields.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GarsaZo.Generals.Events
{
	[Serializable]
	public class BoolEvent : UnityEvent<bool> { }

	[Serializable]
	public class Vector2Event : UnityEvent<Vector2> { }
}
