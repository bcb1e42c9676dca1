/*
 * Plays the digging result animation when the transition service reports a treasure found or
 * failed: it shows the content registered with the UI service, blocks input, picks a treasure clip
 * or a random trash clip, and polls the animation in real time. When the clip stops or the time
 * limit passes, input is unblocked and the confirmation button is shown; with auto-confirm set,
 * confirmation runs at once, hiding the content and raising the digging-screen-quit event.
 */
using System.Collections;
using System.Collections.Generic;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using SmoothMoves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renravio.Transitions;

namespace Renravio.UI.Controllers {
	public class DiggingScreenController : MonoBehaviour {
		[SerializeField] private Button confirmationButton;
		[SerializeField] private float animationCheckInterval = 0.1f;
		[SerializeField] public string[] trashAnimationNames = new string[0];
		[SerializeField] public string treasureAnimationName;
		[SerializeField] public string lastLevelTreasureAnimationName;
		[SerializeField] public string fallbackTrashAnimationName;
		[SerializeField] private bool forcedAnimationStop = true;
		[SerializeField] private int forcedAnimationStopFps = 25;
		[SerializeField] private bool autoConfirmOnAnimationEnd = true;

		private LevelService levelService;
		private UIService uiService;
		private TransitionService transitionService;
		private GameObject diggingScreenContent;
		private BoneAnimation boneAnimation;
		private Coroutine animationCheckCoroutine;
		private string currentAnimationName;

		public void Awake() {
			levelService = ServiceLocator.Instance.GetService<LevelService>();
			uiService = ServiceLocator.Instance.GetService<UIService>();
			transitionService = ServiceLocator.Instance.GetService<TransitionService>();

			transitionService.DiggingEvent.Events[DiggingEvent.Event.TreasureFound].AddListener(OnTreasureFound);
			transitionService.DiggingEvent.Events[DiggingEvent.Event.TreasureFail].AddListener(OnTreasureFail);

			confirmationButton.gameObject.SetActive(false);
			confirmationButton.onClick.AddListener(OnDiggingConfirmed);
		}

		public void OnDestroy() {
			confirmationButton.onClick.RemoveListener(OnDiggingConfirmed);

			transitionService.DiggingEvent.Events[DiggingEvent.Event.TreasureFound].RemoveListener(OnTreasureFound);
			transitionService.DiggingEvent.Events[DiggingEvent.Event.TreasureFail].RemoveListener(OnTreasureFail);
		}

		private void OnTreasureFound() {
			StartAnimation(true);
		}
		
		private void OnTreasureFail() {
			StartAnimation(false);
		}
		
		private void StartAnimation(bool treasureFound) {
			// The content and its animation are fetched anew on each event, so the content must be
			// registered with the UI service before a digging event arrives.
			diggingScreenContent = uiService.DiggingScreenContent;
			boneAnimation = diggingScreenContent.GetComponentInChildren<BoneAnimation>();

			diggingScreenContent.SetActive(true);
			confirmationButton.gameObject.SetActive(false);

			uiService.IncreaseInputBlockerCounter();

			// Play the correct animation
			if (treasureFound) {
				PlayTreasureAnimation();
			} else {
				PlayTrashAnimation();
			}

			animationCheckCoroutine = StartCoroutine(AnimationCheckCoroutine());
		}

		private IEnumerator AnimationCheckCoroutine() {
			float startTime = Time.realtimeSinceStartup;
			// The clip length is divided by the fps setting to get seconds; e.g. a clip length of
			// 50 at 25 fps gives a 2 second limit.
			float animLength = boneAnimation.clip.length / forcedAnimationStopFps;
			float endTime = startTime + animLength;

			// With forced stop off, the time limit is ignored and only the end of playback ends
			// the loop.
			while (!forcedAnimationStop || Time.realtimeSinceStartup < endTime) {
				if (boneAnimation.IsPlaying(currentAnimationName)) {
					yield return new WaitForSecondsRealtime(animationCheckInterval);
				} else {
					break;
				}
			}

			StopAnimation();
		}

		private void StopAnimation() {
			confirmationButton.gameObject.SetActive(true);
			uiService.DecreaseInputBlockerCounter();

			if (autoConfirmOnAnimationEnd) {
				OnDiggingConfirmed();
			}
		}

		/// <summary>
		/// Also wired to the confirmation button, so with auto-confirm off the player ends the
		/// screen by clicking it.
		/// </summary>
		public void OnDiggingConfirmed() {
			diggingScreenContent.SetActive(false);
			confirmationButton.gameObject.SetActive(false);
			transitionService.DiggingEvent.Events[DiggingEvent.Event.DiggingScreenQuit].Invoke();
		}

		public void PlayTreasureAnimation() {
			// The last main-line level gets its own treasure animation.
			if (levelService.LevelId == levelService.LevelGraph.LastMainLineLevel) {
				currentAnimationName = lastLevelTreasureAnimationName;
			} else {
				currentAnimationName = treasureAnimationName;
			}

			boneAnimation.Play(currentAnimationName, PlayMode.StopAll);
		}

		public void PlayTrashAnimation() {
			bool playbackError = false;
			
			int numAnims = trashAnimationNames.Length;

			if (numAnims == 0)
			{
				Debug.LogErrorFormat("No digging animations for trash configured!");
				playbackError = true;
			}
			else
			{
				// The integer overload of Random.Range excludes the upper bound, so the index runs
				// from 0 to numAnims - 1.
				int animToPlay = UnityEngine.Random.Range(0, numAnims);
				currentAnimationName = trashAnimationNames[animToPlay];
			}
			
			
			// The fallback clip is used when no trash animations are configured or when Play
			// reports failure for the random pick.
			if (playbackError || !boneAnimation.Play(currentAnimationName, PlayMode.StopAll))
			{
				Debug.LogErrorFormat("Couldn't play specific treasure animation, using fallback!");
				currentAnimationName = fallbackTrashAnimationName;
				boneAnimation.Play(currentAnimationName, PlayMode.StopAll);
			}
		}
	}
}
