/*
 * ScriptableObject asset, created from the Renravio/Dialogs menu, that describes one clip to play:
 * the character, the AnimationClip, and timing and wrap options.
 */
using UnityEngine;

namespace Renravio.Dialogs
{
  [CreateAssetMenu(fileName = "_clipData", menuName = "Renravio/Dialogs/characterClipData")]
  public class CharacterClipPlayData : ScriptableObject
  {
    [SerializeField] private AbstractDialogCharacter character;
    [SerializeField] private AnimationClip clip;
    [SerializeField] private float startTime;
    [SerializeField] private bool useCustomeCrossFadeTime;
    [SerializeField] private float crossFadeTime;
    [SerializeField] private bool overrideWrapMode;
    [SerializeField] private WrapMode wrapMode;

    /// <summary>
    /// Returned as the interface, so Dialog can use it as a lookup key to find that character's
    /// spawned instance.
    /// </summary>
    public IDialogCharacter Character { get { return character; } }
    public AnimationClip Clip { get { return clip; } }
    public float StartTime { get { return startTime; } }
    /// <summary>
    /// BoneAnimationCharacterClipPlayer reads CrossFadeTime only when this flag is true.
    /// </summary>
    public bool UseCustomCrossFadeTime { get { return useCustomeCrossFadeTime; } }
    public float CrossFadeTime { get { return crossFadeTime; } }
    public bool OverrideWrapMode { get { return overrideWrapMode; } }
    public WrapMode WrapModeProp { get { return wrapMode; } }
  }
}
