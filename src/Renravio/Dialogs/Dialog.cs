/*
 * Concrete dialog that spawns one instance of each character under its own transform on first use
 * and routes stage and clip calls to those instances. Spawned instances are kept in a dictionary
 * keyed by the character passed in, usually a prefab, and every public method resolves its
 * argument through GetCharacterLazy before acting. In Awake the dialog registers itself with
 * DialogService and its child Flowchart with LevelService. It deregisters from DialogService in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


using Fungus;
using GarsaZo.ServiceLoader;

using Renravio.Services;

namespace Renravio.Dialogs
{
  public class Dialog : AbstractDialog
  {
    [SerializeField] protected List<DialogCharacter> dialogCharacterPrefabs;

    /// <summary>
    /// Keys are compared with the keys' own Equals and GetHashCode. DialogCharacter compares these
    /// by CharName, so two characters with the same name share one entry.
    /// </summary>
    protected Dictionary<IDialogCharacter, IDialogCharacter> dialogCharacters = new Dictionary<IDialogCharacter, IDialogCharacter>();

    public override void ProclaimCast(IEnumerable<IDialogCharacter> cast)
    {
      foreach (var character in cast)
        GetCharacterLazy(character);
    }

    public override void PlayCharacterClip(CharacterClipPlayData clipData) {
      var dialogCharacter = GetCharacterLazy(clipData.Character);
      if (dialogCharacter != null)
        dialogCharacter.PlayCharacterClip(clipData);
    }

    public override void EnterStage(IDialogCharacter character, StageSpot spot)
    {
      var dialogCharacter = GetCharacterLazy(character);
      if (dialogCharacter != null)
        dialogCharacter.EnterStage(spot);
    }

    public override void EnterStage(IDialogCharacter character)
    {
      // The spawned clone is passed back into EnterStage. Its lookup finds the existing entry
      // because the clone's copied name equals the prefab key, so no second instance is spawned.
      var dialogCharacter = GetCharacterLazy(character);
      if (dialogCharacter != null)
        EnterStage(dialogCharacter, dialogCharacter.DefaultStageSpot);
    }

    public override void LeaveStage(IDialogCharacter character)
    {
      var dialogCharacter = GetCharacterLazy(character);
      if (dialogCharacter != null)
        dialogCharacter.LeaveStage();
    }

    protected void Awake()
    {
      var flowChart = GetComponentInChildren<Flowchart>();
      var dialogService = ServiceLocator.Instance.GetService<DialogService>();
      var levelService = ServiceLocator.Instance.GetService<LevelService>();
      // Registering here lets commands without an assigned dialog reach this one through
      // DialogService.
      dialogService.RegisterDialog(this);
      levelService.RegisterGlobalFlowchart(flowChart);
    }

    protected void OnDestroy()
    {
      var dialogService = ServiceLocator.Instance.GetService<DialogService>();
      dialogService.DeregisterDialog(this);
    }

    protected virtual void SpawnCharacters()
    {
      dialogCharacters = new Dictionary<IDialogCharacter, IDialogCharacter>();
      dialogCharacterPrefabs.ForEach(character =>
      {
        dialogCharacters[character] = Instantiate(character, transform, false);
      });
    }

    /// <summary>
    /// Only DialogCharacter arguments can be spawned. Anything else yields null and is not stored,
    /// so callers skip the action and the next call tries again.
    /// </summary>
    protected virtual IDialogCharacter SpawnCharacter(IDialogCharacter character)
    {
      DialogCharacter spawnedChar = null;
      if (character is DialogCharacter) {
        spawnedChar = Instantiate((DialogCharacter)character, transform, false);
        // Instantiated with worldPositionStays false, then moved to the parent's origin.
        spawnedChar.transform.localPosition = Vector3.zero;
        dialogCharacters[character] = spawnedChar;
      }
      return spawnedChar;
    }

    /// <summary>
    /// On a cache miss this spawns the instance, so the first stage or clip call for a character
    /// also creates it.
    /// </summary>
    protected virtual IDialogCharacter GetCharacterLazy(IDialogCharacter character)
    {
      IDialogCharacter spawnedChar;
      if (dialogCharacters.TryGetValue(character, out spawnedChar))
        return spawnedChar;
      return SpawnCharacter(character);
    }
  }
}
