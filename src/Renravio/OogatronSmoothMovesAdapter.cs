/*
 * Turns SmoothMoves bone animation user triggers into audio calls: Awake fetches the audio
 * service, falls back to a BoneAnimation on the same GameObject and registers OnUserTrigger if one
 * is found.
 */
using UnityEngine;

namespace Renravio
{
  public class OogatronSmoothMovesAdapter : MonoBehaviour
  {
    [SerializeField]
    private SmoothMoves.BoneAnimation boneAnimation;

    private Services.AudioService audioService;

    private void Awake ()
    {
      audioService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Services.AudioService> ();
      if (boneAnimation == null)
      {
        boneAnimation = GetComponent<SmoothMoves.BoneAnimation> ();
      }

      if (boneAnimation != null)
      {
        boneAnimation.RegisterUserTriggerDelegate (OnUserTrigger);
      }
    }

    public void OnUserTrigger (SmoothMoves.UserTriggerEvent triggerEvent)
    {
      string tag = triggerEvent.tag;

      if (tag == string.Empty)
        return;

      // Two tags fade event music; any other non-empty tag is passed to Play as a clip key.
      switch (tag)
      {
        case "eventMusicFadeIn":
          audioService.Player.FadeInEventMusic ();
          break;

        case "eventMusicFadeOut":
          audioService.Player.FadeOutEventMusic ();
          break;

        default:
          audioService.Player.Play (tag);
          break;
      }
    }
  }

}
