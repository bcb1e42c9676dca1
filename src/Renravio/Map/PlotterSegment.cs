/*
 * MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;

namespace Renravio.Map
{
    public class PlotterSegment : MonoBehaviour
    {

    }
}
