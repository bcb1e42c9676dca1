/*
 * Keeps a CircleCollider2D on the primitive's first point by moving the collider offset rather
 * than the transform.
 */
using UnityEngine;

namespace Renravio.Levels
{
  [RequireComponent (typeof (CircleCollider2D))]
  public class PointCollider : AbstractPrimitiveObserver
  {

    protected CircleCollider2D circleCollider;

    [SerializeField]
    protected float radius = .1f;

    protected override void Awake ()
    {
      base.Awake ();
      circleCollider = GetComponent<CircleCollider2D> ();
      // The radius is scaled once, in Awake, by the level config's x scale only, e.g. 0.1 with
      // scale 2 gives 0.2.
      circleCollider.radius = radius * GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Renravio.Services.LevelService> ().Config.Scale.x;
    }

    protected override void UpdatePoint (int index)
    {
      UpdatePoints ();
    }

    protected override void UpdatePoints ()
    {
      circleCollider.offset = Primitive.Points[0];
    }

  }

}
