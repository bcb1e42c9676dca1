/*
 * An empty PropertyAttribute subclass; on its own it only tags a field.
 */
using UnityEngine;

namespace GarsaZo.Generals.PropertyAttributes
{
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
