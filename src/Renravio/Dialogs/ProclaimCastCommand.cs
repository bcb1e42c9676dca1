/*
 * Fungus command that hands a list of characters to a dialog before the dialog starts. With
 * Dialog, each character is spawned up front instead of on first use.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using System.Linq;

using GarsaZo.ServiceLoader;
using Renravio.Dialogs;
using Renravio.Services;

namespace Renravio.Dialogs
{
	[CommandInfo("_Renravio/Dialog",
				 "Proclaim cast",
				 "Before starting a Dialog initially proclaim, which characters take part.\nDialog is optional.")]
	public class ProclaimCastCommand : Command
	{
    [SerializeField] protected Dialog dialog;
    [SerializeField] protected List<AbstractDialogCharacter> cast;
    protected static Color buttonColor = new Color(0.8f, 0.4f, 0.07f);

    public override void OnEnter()
    {
      // Cast<IDialogCharacter> converts the list lazily. The dialog enumerates it and spawns any
      // character not yet present.
      DialogProp.ProclaimCast(cast.Cast<IDialogCharacter>());
      Continue();
    }

		public override string GetSummary()
		{
			// A null list reads as 0 characters.
			return cast != null ? cast.Count + " characters" : "0 characters";
		}

    protected IEnumerator TickTackWaitForEndOfFrame ()
    {
      yield return new WaitForEndOfFrame();
      Continue();
    }

		public override Color GetButtonColor() { return buttonColor; }

    /// <summary>
    /// Falls back to DialogService's current dialog when no dialog is assigned in the inspector.
    /// </summary>
    protected IDialog DialogProp
    {
      get {
        return dialog != null ? dialog : ServiceLocator.Instance.GetService<DialogService> ().DialogProp;
      }
    }
	}
}
