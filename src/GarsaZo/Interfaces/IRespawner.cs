/*
 * Two contracts: a Respawn call and a read-only owner GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarsaZo.Interfaces
{
    public interface IRespawner
    {
        void Respawn();
    }

    public interface IKnowOwnerGameObject
    {
        GameObject OwnerGameObject { get; }
    }
}
