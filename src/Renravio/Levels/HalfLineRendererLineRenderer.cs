/*
 * Draws a ray as a segment from the first point to 15 times the drawn direction, while the point
 * markers stay on the real points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
  public class HalfLineRendererLineRenderer : LineSegmentRendererLineRenderer
  {

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      List<Vector2> points = Primitive.Points;

      // pointVisuals must have at least Points.Count entries.
      Vector3[] pts = new Vector3[points.Count];

      for (int i = 0; i < points.Count; i++)
      {
        pointVisuals[i].localPosition = points[i];
      }

      Vector3 origin = points[0];
      Vector3 direction = points[1] - points[0];

      pts[0] = origin;
      pts[1] = origin + (direction * 15f);

      lineRenderer.SetPositions (pts);
    }
  }

}
