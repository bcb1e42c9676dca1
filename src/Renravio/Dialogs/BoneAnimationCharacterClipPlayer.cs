/*
 * Plays a character clip on a SmoothMoves BoneAnimation by clip name, choosing between an instant
 * switch and a cross-fade.
 */
using UnityEngine;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using SmoothMoves;

namespace Renravio.Dialogs
{
  public class BoneAnimationCharacterClipPlayer : AbstractCharacterClipPlayer
  {
    [SerializeField] private BoneAnimation boneAnimation;

    public override void PlayCharacterClip(CharacterClipPlayData clipData)
    {
      // With a custom time of 0 the clip starts at once through Play, and a custom time such as
      // 0.25 cross-fades over 0.25 s. Without the custom flag, CrossFade is called with the clip
      // name only.
      if (clipData.UseCustomCrossFadeTime)
      {
        if (clipData.CrossFadeTime == 0)
          boneAnimation.Play(clipData.Clip.name);
        else
          boneAnimation.CrossFade(clipData.Clip.name, clipData.CrossFadeTime);
      }
      else
      {
        boneAnimation.CrossFade(clipData.Clip.name);
      }
    }
  }
}
