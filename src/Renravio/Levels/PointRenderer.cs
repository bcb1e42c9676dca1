/*
 * Moves a marker Transform to the primitive's first point in local space; any changed index
 * triggers the same full update.
 */
using UnityEngine;

namespace Renravio.Levels
{
  public class PointRenderer : AbstractPrimitiveObserver
  {
    [SerializeField]
    protected Transform pointVisual;

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      pointVisual.localPosition = Primitive.Points[0];
    }

  }

}
