/*
 * Base for MonoBehaviour components that play a character animation clip described by a
 * CharacterClipPlayData asset.
 */
using UnityEngine;
using GarsaZo.ServiceLoader;
using Renravio.Services;


namespace Renravio.Dialogs
{
  public abstract class AbstractCharacterClipPlayer : MonoBehaviour, ICharacterClipPlayer
  {
    public abstract void PlayCharacterClip(CharacterClipPlayData clipData);
  }
}
