/*
 * Contract for objects that describe a distribution as an AnimationCurve.
 */
using UnityEngine;

public interface IRandomVisualization
{
    AnimationCurve Distribution();
}
