using UnityEngine;
using Fungus;


namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "Forced Action",
                      "Triggered in case a forced action of given name failed or has been finished.")]
    public class ForcedActionEventHandler : EventHandler
    {
        [SerializeField] private string actionEventName;
        
        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnItemConfirmed()
        {
        }
    }
}
