/*
 * Builds a closed polygon for an edge collider from a circle given by its center and a point on
 * its rim, with subDivisions sides.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
  public class CircleCollider : LineSegmentCollider
  {
    [SerializeField]
    private int subDivisions = 12;

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      Vector2[] pts = new Vector2[subDivisions + 1];
      Vector3 origin, dir;

      List<Vector2> points = Primitive.Points;

      origin = points[0];
      dir = points[1] - points[0];
      float radius = dir.magnitude;
      float halfAngle = Mathf.PI / subDivisions;
      // Vertices sit halfway between the circle radius and the circumscribed polygon radius, so
      // edges dip inside the circle about as much as vertices poke out; with 12 sides, vertices
      // land at 1.018r and edge midpoints at 0.983r.
      float dist = .5f * radius * (1f + 1f / Mathf.Cos (halfAngle));
      float scaleFactor = dist / radius;
      dir.Scale (new Vector3 (scaleFactor, scaleFactor, 1));

      Vector3 pos = Vector3.zero;
      float angle;

      for (int i = subDivisions; --i >= 0;)
      {
        angle = (float)i / subDivisions * 360;
        pos = origin + Quaternion.AngleAxis (angle, Vector3.forward) * dir;
        pts[i] = pos;

      }

      // Repeating vertex 0 closes the edge chain.
      pts[subDivisions] = pts[0];

      edgeColl.points = pts;

    }

  }

}
