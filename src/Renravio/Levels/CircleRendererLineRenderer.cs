/*
 * Draws a circle outline with a LineRenderer from the primitive's first point, the center, and its
 * second point on the rim, and moves a center marker to that center.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Levels
{
  [RequireComponent (typeof (LineRenderer))]
  [RequireComponent (typeof (IPrimitive))]
  public class CircleRendererLineRenderer : AbstractPrimitiveRendererLineRenderer
  {
    [SerializeField]
    private Transform centerVisual;

    [SerializeField]
    private int pointCount = 36;

    protected override void Awake ()
    {
      base.Awake ();
      // The vertex count is fixed here from pointCount, and UpdatePoints writes indices 0 to
      // pointCount, so changing pointCount after Awake breaks the match.
      lineRenderer.SetVertexCount (pointCount + 1);
    }

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      List<Vector2> points = Primitive.Points;

      Vector3 origin = points[0];
      Vector3 direction = points[1] - points[0];

      Vector2 pos = Vector2.zero;
      float angle;

      for (int i = pointCount; --i >= 0;)
      {
        angle = (float)i / pointCount * 360;
        pos = origin + Quaternion.AngleAxis (angle, Vector3.forward) * direction;
        lineRenderer.SetPosition (i, pos);
      }

      // The loop ends at i = 0, so pos holds the first vertex and this closes the ring.
      lineRenderer.SetPosition (pointCount, pos);

      centerVisual.localPosition = origin;
    }
  }

}
