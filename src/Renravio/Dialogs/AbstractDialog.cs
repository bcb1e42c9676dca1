/*
 * Base component for a dialog that takes a cast of characters, moves them on and off stage spots,
 * and forwards clip playback to them. All of this behaviour is left to subclasses such as Dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


using Fungus;
using GarsaZo.ServiceLoader;

using Renravio.Services;
using UnityEngine.Events;

namespace Renravio.Dialogs
{
  public abstract class AbstractDialog : AbstractCharacterClipPlayer, IDialog, ICharacterClipPlayer, IStage
  {
    public abstract void ProclaimCast(IEnumerable<IDialogCharacter> cast);
    public abstract void EnterStage(IDialogCharacter character);
    public abstract void EnterStage(IDialogCharacter character, StageSpot spot);
    public abstract void LeaveStage(IDialogCharacter character);
  }
}
