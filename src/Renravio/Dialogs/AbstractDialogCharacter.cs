/*
 * Base for a character that can play clips and enter or leave the stage, with C# events that
 * subclasses raise through the protected Notify methods.
 */
using System;
using UnityEngine;

namespace Renravio.Dialogs
{
  public abstract class AbstractDialogCharacter : MonoBehaviour, IDialogCharacter
  {
    /// <summary>
    /// Both events start with an empty handler, so the Notify methods can invoke them without a
    /// null check even when nothing has subscribed.
    /// </summary>
    public virtual event Action<StageSpot> onStageEnter = (a) => { };
    public virtual event Action onStageLeave = () => { };

    protected void NotifyStageEntered(StageSpot spot)
    {
      onStageEnter(spot);
    }

    protected void NotifyStageLeave()
    {
      onStageLeave();
    }

    public abstract string CharName { get; }
    public abstract StageSpot DefaultStageSpot { get; }

    public abstract void PlayCharacterClip(CharacterClipPlayData charClipData);
    public abstract void EnterStage(StageSpot spot);
    public abstract void EnterStage();
    public abstract void LeaveStage();
  }
}
