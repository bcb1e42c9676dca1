/*
 * On Awake, finds a component on the same GameObject by its type name and sets its enabled flag to
 * the configured state.
 */
using UnityEngine;

namespace Renravio
{
    public class AutoEnableComponent : MonoBehaviour
    {
        [SerializeField] private string componentType = string.Empty;
        [SerializeField] private bool enabledState    = true;

        private void Awake()
        {
            // With an empty type name, nothing is looked up or changed.
            if (componentType != string.Empty)
            {
                Component comp    = GetComponent(componentType);
                // A component that is not a Behaviour and a missing one (null) both fail this cast
                // and log the error.
                Behaviour behavior = comp as Behaviour;
                if (behavior == null)
                {
                    Debug.LogErrorFormat("AUTO ENABLE COMPONENT: Component '{0}' is not a behaviour!", componentType);
                    return;
                }
                behavior.enabled = enabledState;
            }
        }
    }
}
