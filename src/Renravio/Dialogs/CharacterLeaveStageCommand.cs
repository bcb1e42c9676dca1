/*
 * Fungus command that takes the chosen character off the stage of a dialog and then continues the
 * block without waiting.
 */
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using Renravio.Dialogs;
using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio.Dialogs
{
	[CommandInfo("_Renravio/Dialog",
				 "Character leaves stage",
				 "Character leaves stage")]
	public class CharacterLeaveStageCommand : Command
	{
    [SerializeField] protected Dialog dialog;
    [SerializeField] protected AbstractDialogCharacter character;

    /// <summary>
    /// Static, so every instance of this command and of its subclasses shows the same button
    /// colour.
    /// </summary>
    protected static Color buttonColor = new Color(0.8f, 0.4f, 0.07f);


    public override void OnEnter()
    {
      DialogProp.LeaveStage(character);
      Continue();
    }

		public override Color GetButtonColor() { return buttonColor; }

    public override string GetSummary()
    {
      if (character != null)
        return character.CharName;
      return "Error: no character";
    }

    /// <summary>
    /// Uses the dialog set in the inspector, and otherwise falls back to the dialog currently held
    /// by DialogService, so the command also works without a direct reference.
    /// </summary>
    protected IDialog DialogProp
    {
      get {
        return dialog != null ? dialog : ServiceLocator.Instance.GetService<DialogService> ().DialogProp;
      }
    }
	}
}
