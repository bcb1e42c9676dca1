/*
 * Fungus say dialog that shows a speech-bubble trail on the side where the speaking character last
 * entered the stage.
 */
using UnityEngine;
using UnityEngine.UI;

using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.Dialogs
{
  public class CustomSayDialog : SayDialog
  {
    [SerializeField] private GameObject leftBubbleTrail;
    [SerializeField] private GameObject rightBubbleTrail;

    private DialogService dialogService;

    /// <summary>
    /// Both trails start hidden until SetCharacter picks one.
    /// </summary>
    private void Awake()
    {
      dialogService = ServiceLocator.Instance.GetService<DialogService>();
      leftBubbleTrail.SetActive(false);
      rightBubbleTrail.SetActive(false);
    }

    /// <summary>
    /// The speaker is matched by its Fungus name text against characters registered with
    /// DialogService. With no speaker or no registered match, both trails stay hidden. A Left spot
    /// shows the left trail, and any other spot (Right, Top, Bottom) shows the right one.
    /// </summary>
    public override void SetCharacter(Character character)
    {
      bool isLeft = false;
      bool hide = true;
      if (character != null)
      {
        var dialogCharacter = dialogService.GetCharacter(character.NameText);
        if (dialogCharacter != null) {
          isLeft = dialogCharacter.LastStageSpot == StageSpot.Left;
          hide = false;
        }
      }

      leftBubbleTrail.SetActive(!hide && isLeft);
      rightBubbleTrail.SetActive(!hide && !isLeft);
      base.SetCharacter(character);
    }
  }
}
