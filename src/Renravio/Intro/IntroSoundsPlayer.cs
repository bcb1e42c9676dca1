/*
 * Sends every user trigger of this object's BoneAnimation to an IntroSounds found in the scene,
 * using the trigger's tag as the clip name to play.
 */
using UnityEngine;
using SmoothMoves;

namespace Renravio.Intro
{
	public class IntroSoundsPlayer : MonoBehaviour
	{
		IntroSounds introSounds;
		BoneAnimation boneAnimation;

		void Awake()
		{
			introSounds = FindObjectOfType<IntroSounds>();
			boneAnimation = GetComponent<BoneAnimation>();
			boneAnimation.RegisterUserTriggerDelegate(OnUserTrigger);
		}

		public void OnUserTrigger(UserTriggerEvent triggerEvent)
		{
			if ( introSounds != null )
				introSounds.PlaySound(triggerEvent.tag);
			else
				Debug.LogError("No IntroSounds component found!");
		}
	}
}
