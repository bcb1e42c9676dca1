/*
 * Finds components of type T on a GameObject, returning one, all, or the GameObject holding one;
 * the class constraint allows interface types.
 */
using UnityEngine;

namespace GarsaZo.Generals
{
    public interface IComponentFinder
    {
        T Get<T>(GameObject src, bool ignoreRoot = false) where T : class;
        T[] GetAll<T>(GameObject src, bool ignoreRoot = false) where T : class;
        GameObject GetAsGameObject<T>(GameObject src, bool ignoreRoot = false) where T : class;
    }
}
