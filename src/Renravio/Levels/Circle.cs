/*
 * Primitive subclass that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.Levels
{
    public class Circle : Primitive
    {
    }
}
