/*
 * Line adds no members; it only gives Primitive a distinct component type.
 */
using UnityEngine;

namespace Renravio.Levels
{
  public class Line : Primitive
  {

  }

}
