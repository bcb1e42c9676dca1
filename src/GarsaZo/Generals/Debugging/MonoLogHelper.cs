/*
 * Declares an empty abstract MonoBehaviour base class with no members.
 */
using UnityEngine;

namespace GarsaZo.Generals.Debugging
{
    public abstract class MonoLogHelper : MonoBehaviour
    {
    }
}
