/*
 * Draws a segment through the primitive's points with a LineRenderer and keeps one marker
 * Transform on each point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
  [RequireComponent (typeof (LineRenderer))]
  [RequireComponent (typeof (IPrimitive))]
  public class LineSegmentRendererLineRenderer : AbstractPrimitiveRendererLineRenderer
  {
    [SerializeField]
    protected Transform[] pointVisuals;

    protected override void UpdatePoint (int index)
    {
      // Only the changed vertex and marker move here, since each segment vertex depends on its own
      // point alone; pointVisuals must be indexed like Points.
      lineRenderer.SetPosition (index, Primitive.Points[index]);
      pointVisuals[index].localPosition = Primitive.Points[index];
    }

    protected override void UpdatePoints ()
    {
      List<Vector2> points = Primitive.Points;

      Vector3[] pts = new Vector3[points.Count];

      for (int i = 0; i < points.Count; i++)
      {
        pts[i] = points[i];
        pointVisuals[i].localPosition = points[i];
      }

      lineRenderer.SetPositions (pts);
    }

  }

}
