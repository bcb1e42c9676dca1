/*
 * Orders and equates Unity components by the instance ID of the GameObject each belongs to, so two
 * components on one GameObject count as equal and hash alike.
 */
namespace Renravio
{
    using System.Collections.Generic;

    public struct ComponentObjectComparer<T> : IComparer<T>, IEqualityComparer<T> where T : UnityEngine.Component
    {
        public int Compare(T a, T b)
        {
            return a.gameObject.GetInstanceID().CompareTo(b.gameObject.GetInstanceID());
        }

        public bool Equals(T a, T b)
        {
            return a.gameObject.GetInstanceID() == b.gameObject.GetInstanceID();
        }

        public int GetHashCode(T a)
        {
            return a.gameObject.GetInstanceID();
        }
    }
}
