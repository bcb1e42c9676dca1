/*
 * Approximates a ray as a segment for the edge collider by pushing the second point out to 15
 * times the drawn direction, e.g. (0,0),(1,0) becomes (0,0),(15,0).
 */
using UnityEngine;

namespace Renravio.Levels
{
  public class HalfLineCollider : LineSegmentCollider
  {
    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      Vector2[] pts = Primitive.Points.ToArray ();
      Vector2 direction = pts[1] - pts[0];
      pts[1] = pts[0] + (direction * 15f);

      edgeColl.points = pts;
    }

  }

}
