/*
 * Fungus event handler that runs its parent block whenever the assigned dialog character raises
 * onStageLeave. It subscribes in Awake and unsubscribes in OnDestroy, so the character must be
 * assigned before the object wakes.
 */
using UnityEngine;

namespace Renravio.Dialogs
{
    [Fungus.EventHandlerInfo("_Renravio/Dialog",
                             "Leave Stage",
                             "Triggered when the observed character leaves stage.")]
    public class LeaveStageEventHandler : Fungus.EventHandler
    {
        [SerializeField] protected AbstractDialogCharacter dialogCharacter;

        protected virtual void Awake()
        {
            dialogCharacter.onStageLeave += OnLeaveStage;
        }

        protected virtual void OnDestroy()
        {
            // The guard lets destruction go ahead when no character was assigned.
            if (dialogCharacter != null)
            {
                dialogCharacter.onStageLeave -= OnLeaveStage;
            }
        }

        protected virtual void OnLeaveStage()
        {
            ExecuteBlock();
        }
    }
}
