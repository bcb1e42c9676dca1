/*
 * Plays the intro animation each time the component is enabled, and reports the intro as done to
 * the transition service when the animation stops or a time limit derived from the clip runs out.
 * If pauseAfterClick is set, the same done event also stops the animation, whichever source raised
 * it.
 */
using System.Collections;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Transitions;
using SmoothMoves;
using UnityEngine;

namespace Renravio.UI.Controllers {
	public class IntroController : MonoBehaviour {
		[SerializeField] private GameObject introObject;
		[SerializeField] private BoneAnimation boneAnimation;
		[SerializeField] private string animationName;
		[SerializeField] private float animationCheckInterval = 0.1f;
		[SerializeField] private bool forcedAnimationStop = true;
		[SerializeField] private int forcedAnimationStopFps = 25;
		[SerializeField] private bool pauseAfterClick = true;

		private TransitionService transitionService;
		private Coroutine checkCoroutine;

		private void Awake() {
			transitionService = ServiceLocator.Instance.GetService<TransitionService>();
			introObject.SetActive(false);

			if (pauseAfterClick) {
				transitionService.WaitPlayIntro.Events[TimedScreenEvents.Done].AddListener(PauseAnimation);
			}
		}

		private void OnEnable() {
			introObject.SetActive(true);
			boneAnimation.Play(animationName);
			checkCoroutine = StartCoroutine(CheckCoroutine());
		}

		private void PauseAnimation() {
			boneAnimation.Stop();
		}

		private IEnumerator CheckCoroutine() {
			float startTime = Time.realtimeSinceStartup;
			// As in the digging screen, the clip length divided by the fps setting gives the limit
			// in seconds, and with forced stop off only the end of playback counts.
			float animLength = boneAnimation.clip.length / forcedAnimationStopFps;
			float endTime = startTime + animLength;

			while (!forcedAnimationStop || Time.realtimeSinceStartup < endTime) {
				if (boneAnimation.IsPlaying(animationName)) {
					yield return new WaitForSecondsRealtime(animationCheckInterval);
				} else {
					break;
				}
			}

			transitionService.WaitPlayIntro.Events[TimedScreenEvents.Done].Invoke();
		}
	}
}
