/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Renravio.Levels;

namespace Renravio.UI
{
    public class RingMenuButton : MonoBehaviour
    {

    }
}
