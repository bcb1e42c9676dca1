/*
 * Same two callback names as Unity's ISerializationCallbackReceiver, declared as a separate
 * interface.
 */
using UnityEngine;

namespace GarsaZo.Persistence
{
    public interface IKSSerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
