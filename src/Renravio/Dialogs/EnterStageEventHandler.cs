/*
 * Fungus event handler that runs its block when the observed character enters the stage at the
 * configured spot.
 */
using System;
using UnityEngine;
using Fungus;

using Renravio.Services;

namespace Renravio.Dialogs
{
  [EventHandlerInfo("_Renravio/Dialog",
    "Enter Stage",
    "Triggered when the observed character enters stage at the defined spot.")]
	public class EnterStageEventHandler : Fungus.EventHandler
	{
		[SerializeField] protected AbstractDialogCharacter dialogCharacter;
    [SerializeField] protected StageSpot stageSpot;

    /// <summary>
    /// Subscribes in Awake, so dialogCharacter must be assigned before this object wakes.
    /// </summary>
    protected virtual void Awake()
    {
      dialogCharacter.onStageEnter += OnEnterStage;
    }

    protected virtual void OnDestroy()
    {
      if (dialogCharacter != null)
        dialogCharacter.onStageEnter -= OnEnterStage;
    }

    /// <summary>
    /// Entries at other spots are ignored: with Left configured, an entry at Right runs nothing.
    /// </summary>
    protected virtual void OnEnterStage(StageSpot stageSpot)
    {
      if (this.stageSpot == stageSpot)
        ExecuteBlock();
    }
  }
}
