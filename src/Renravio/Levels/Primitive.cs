/*
 * Stores a shape's control points, two zero points by default, and raises onPointChanged with the
 * index whenever SetPoint writes one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
  public class Primitive : MonoBehaviour, IPrimitive
  {
    [SerializeField]
    protected List<Vector2> points = new List<Vector2> (new[] { Vector2.zero, Vector2.zero });

    /// <summary>
    /// The empty default handler lets SetPoint invoke the event with no null check.
    /// </summary>
    public event Action<int> onPointChanged = delegate { };

    public Vector2 this[int i]
    {
      get { return points[i]; }
    }

    /// <summary>
    /// Returns the live list; writes through it raise no event.
    /// </summary>
    public List<Vector2> Points
    {
      get { return points; }
    }

    public void SetPoint (Vector2 point, int index)
    {
      points[index] = point;
      onPointChanged (index);
    }

  }

}
