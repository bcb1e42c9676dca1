/*
 * On Awake, activates or deactivates the referenced GameObject to match the configured state, and
 * does nothing without a reference.
 */
using UnityEngine;

namespace Renravio
{
    public class AutoEnableObject : MonoBehaviour
    {
        [SerializeField] private GameObject objectReference;
        [SerializeField] private bool enabledState    = true;

        private void Awake()
        {
            if (objectReference != null)
            {
                objectReference.SetActive(enabledState);
            } 
        }
    }
}
