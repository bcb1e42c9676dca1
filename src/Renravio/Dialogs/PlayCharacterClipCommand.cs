/*
 * Fungus command that plays a clip from a CharacterClipPlayData asset through a clip player, then
 * continues immediately.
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
				 "Play Character Clip",
				 "")]
	public class PlayCharacterClipCommand : Command
	{
    [SerializeField] protected CharacterClipPlayData characterClipPlayData;
		[SerializeField] protected AbstractCharacterClipPlayer characterClipPlayer;

    protected ICharacterClipPlayer characterClipPlayerTmp;

    /// <summary>
    /// Resolved on first access: the assigned player if there is one, otherwise the dialog held by
    /// DialogService. The result is cached, so later accesses reuse it even if the service's dialog
    /// changes.
    /// </summary>
    protected ICharacterClipPlayer CharacterClipPlayerProp {
      get {
        if (characterClipPlayerTmp == null) {
          if (characterClipPlayer == null)
            characterClipPlayerTmp = ServiceLocator.Instance.GetService<DialogService>().DialogProp;
          else
            characterClipPlayerTmp = characterClipPlayer;
        }
        return characterClipPlayerTmp;
      }
    }

    public override void OnEnter()
    {
      CharacterClipPlayerProp.PlayCharacterClip(characterClipPlayData);
      Continue();
    }

		public override Color GetButtonColor() { return Color.cyan; }
    public override string GetSummary()
    {
      // Shows the clip name, or error text when the asset or its clip is missing.
      return characterClipPlayData != null && characterClipPlayData.Clip != null ? characterClipPlayData.Clip.name : "Error: no clip data";
    }
	}
}
