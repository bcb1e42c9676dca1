/*
 * Declares a component with no members of its own, so it adds no behaviour to the GameObject it
 * sits on.
 */
using UnityEngine;

namespace Renravio.Levels
{
    public class LevelShipMarker : MonoBehaviour
    {
    }

}
