/*
 * Approximates an infinite line for the edge collider by extending 15 direction lengths both ways
 * from the first point, e.g. (0,0),(1,0) becomes (-15,0),(15,0).
 */
using UnityEngine;

namespace Renravio.Levels
{
  public class LineCollider : LineSegmentCollider
  {
    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      Vector2[] pts = Primitive.Points.ToArray ();
      Vector2 origin = pts[0];
      Vector2 direction = pts[1] - origin;
      pts[0] = origin - (direction * 15f);
      pts[1] = origin + (direction * 15f);

      edgeColl.points = pts;
    }

  }

}
