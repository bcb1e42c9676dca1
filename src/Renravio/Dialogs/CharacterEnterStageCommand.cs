/*
 * Fungus command that puts the chosen character on stage at a chosen spot. It inherits the dialog
 * and character fields and the dialog lookup from CharacterLeaveStageCommand.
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
				 "Character enters stage",
				 "Character enters stage")]
	public class CharacterEnterStageCommand : CharacterLeaveStageCommand
	{
    [SerializeField] protected StageSpot stageSpot;

    public override void OnEnter()
    {
      DialogProp.EnterStage(character, stageSpot);
      Continue();
    }

    public override string GetSummary()
    {
      // With a Left spot and a character named Ann, the summary reads "Left - Ann".
      if (character != null)
        return stageSpot.ToString() + " - " + character.CharName;
      return "Error: no character";
    }
	}
}
