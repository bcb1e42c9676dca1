/*
 * Copies the primitive's points into a trigger EdgeCollider2D and is the base for the other
 * edge-based colliders, which reuse edgeColl.
 */
using UnityEngine;

namespace Renravio.Levels
{
  [RequireComponent (typeof (EdgeCollider2D))]
  public class LineSegmentCollider : AbstractPrimitiveObserver
  {

    protected EdgeCollider2D edgeColl;

    protected override void Awake ()
    {
      base.Awake ();
      edgeColl = GetComponent<EdgeCollider2D> ();
      edgeColl.isTrigger = true;
    }

    /// <summary>
    /// Reset runs in the editor when the component is added or reset, so the collider is a trigger
    /// there as well as at runtime.
    /// </summary>
    protected override void Reset ()
    {
      base.Reset ();
      edgeColl = GetComponent<EdgeCollider2D> ();
      edgeColl.isTrigger = true;
    }

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      Vector2[] pts = Primitive.Points.ToArray ();
      edgeColl.points = pts;
    }

  }

}
