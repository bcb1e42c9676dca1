/*
 * Compares, equates and hashes GameObjects by their Unity instance ID, so they can be sorted or
 * used as keys by object identity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio
{
    public struct GameObjectComparer<T> : IComparer<GameObject>, IEqualityComparer<GameObject>
    {
        public int Compare(GameObject a, GameObject b)
        {
            // Calling gameObject on a GameObject returns the object itself.
            return a.gameObject.GetInstanceID().CompareTo(b.gameObject.GetInstanceID());
        }

        public bool Equals(GameObject a, GameObject b)
        {
            return a.GetInstanceID() == b.GetInstanceID();
        }

        public int GetHashCode(GameObject a)
        {
            return a.GetInstanceID();
        }
    }
}
