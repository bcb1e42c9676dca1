/*
 * Concrete dialog character whose stage state is the last spot it entered. Entering or leaving
 * raises the C# events from the base class, then the UnityEvents set in the inspector. Clip
 * playback is delegated to an ICharacterClipPlayer component on the same object, found in Awake,
 * and equality and hashing go by the character name. A character that also carries a Fungus
 * Character registers itself with DialogService under its name, which is how CustomSayDialog finds
 * LastStageSpot.
 */
using System;
using Fungus;
using UnityEngine;
using UnityEngine.Events;

using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio.Dialogs
{
  [RequireComponent(typeof(ICharacterClipPlayer))]
  public class DialogCharacter : AbstractDialogCharacter, IEquatable<IDialogCharacter>
  {
    [SerializeField] private string charName;
    [SerializeField] protected StageSpot defaultStageSpot;
    [SerializeField] protected StageSpotEvent stageEnterEvent;
    [SerializeField] protected UnityEvent stageLeaveEvent;

    private ICharacterClipPlayer characterClipPlayer;

    private Character fungusCharacter;
    private StageSpot lastStageSpot;

    public override string CharName { get { return charName; } }
    public override StageSpot DefaultStageSpot { get { return defaultStageSpot; } }
    public StageSpot LastStageSpot { get { return lastStageSpot; } }

    public override void PlayCharacterClip(CharacterClipPlayData charClipData)
    {
      characterClipPlayer.PlayCharacterClip(charClipData);
    }

    public override void EnterStage(StageSpot spot) {
      // Stored before the notifications, so handlers and later say dialogs see the new spot.
      lastStageSpot = spot;
      NotifyStageEntered(spot);
      stageEnterEvent.Invoke(spot);
    }

    public override void EnterStage() {
      lastStageSpot = defaultStageSpot;
      NotifyStageEntered(DefaultStageSpot);
      stageEnterEvent.Invoke(DefaultStageSpot);
    }

    /// <summary>
    /// The last spot is kept after leaving, so LastStageSpot still reports where the character was.
    /// </summary>
    public override void LeaveStage() {
      NotifyStageLeave();
      stageLeaveEvent.Invoke();
    }

    /// <summary>
    /// Matches any IDialogCharacter with the same name, whether it is a prefab or a spawned clone.
    /// </summary>
    public virtual bool Equals(IDialogCharacter other)
    {
      return other.CharName == this.charName;
    }

    public override bool Equals(object other)
    {
      if (other is IDialogCharacter)
        return Equals(other as IDialogCharacter);
      return false;
    }

    public override int GetHashCode()
    {
      return charName.GetHashCode();
    }

    protected void Awake()
    {
      characterClipPlayer = GetComponent<ICharacterClipPlayer>();
      fungusCharacter = GetComponent<Character>();

      // Starts at the default spot, so a speaker that has not yet entered still resolves to a
      // side.
      lastStageSpot = defaultStageSpot;

      var dialogService = ServiceLocator.Instance.GetService<DialogService>();
      if (fungusCharacter != null)
        dialogService.RegisterCharacter(charName, this);
    }
  }
}
