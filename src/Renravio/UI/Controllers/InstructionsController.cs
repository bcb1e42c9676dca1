/*
 * Builds the localized instruction text for each registered level and controls when its scroll
 * view is visible. A new level clears the painter, adds one block per instruction key and raises
 * an update event. The view hides at level initialization and reappears at level start unless the
 * intro dialog has blocks, in which case it appears when that dialog ends. Scrolling is forwarded
 * to the drawing controller, and the scroll position returns to the top at level start and after
 * the dialog.
 */
using GarsaZo.ServiceLoader;
using Renravio.Levels;
using Renravio.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renravio.Transitions;

namespace Renravio.UI.Controllers {
	public class InstructionsController : MonoBehaviour {
		[SerializeField] protected LvlInstructionPainter lvlInstructionPainter;
		[SerializeField] private ScrollRect instructionScrollRect;
		[SerializeField] protected UnityEvent onInstructionUpdate;

		private UIService uiService;
		private LevelService levelService;
		private LocalizationService locaService;
		private DialogService dialogService;
		private TransitionService transitionService;

		[SerializeField]
		private string instructionLocaPrefix = string.Empty;

		public void Awake() {
			uiService = ServiceLocator.Instance.GetService<UIService>();
			levelService = ServiceLocator.Instance.GetService<LevelService>();
			locaService = ServiceLocator.Instance.GetService<LocalizationService>();
			dialogService = ServiceLocator.Instance.GetService<DialogService>();
			transitionService = ServiceLocator.Instance.GetService<TransitionService>();

			levelService.onLevelRegistered += OnLevelRegistered;

			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelInitialized].AddListener(OnLevelInitialized);
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].AddListener(OnLevelStarted);

			dialogService.IntroDialogTracker.onBeginBlock.AddListener(OnIntroDialogBegin);
			dialogService.IntroDialogTracker.onEndBlock.AddListener(OnIntroDialogEnd);

			instructionScrollRect.onValueChanged.AddListener(OnTextScrolled);
			// This second listener on LevelStarted returns the view to the top even when it stays
			// hidden for a dialog.
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].AddListener(ResetScrollPosition);
		}

		public void OnDestroy() {
			levelService.onLevelRegistered -= OnLevelRegistered;
			instructionScrollRect.onValueChanged.RemoveListener(OnTextScrolled);

			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelInitialized].RemoveListener(OnLevelInitialized);
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].RemoveListener(OnLevelStarted);
			transitionService.EndLevelEnter.Events[EndLevelEnter.Event.LevelStarted].RemoveListener(ResetScrollPosition);

			dialogService.IntroDialogTracker.onBeginBlock.RemoveListener(OnIntroDialogBegin);
			dialogService.IntroDialogTracker.onEndBlock.RemoveListener(OnIntroDialogEnd);
		}

		public void OnTextScrolled(Vector2 scrollPos) {
			// Passes only the vertical normalized position, and needs a drawing controller
			// registered with the UI service.
			uiService.DrawingController.TryScrollText(scrollPos.y);
		}

		public void OnLevelRegistered(Level level) {
			lvlInstructionPainter.ClearBlocks();
			BuildLevelInstruction(level);
			onInstructionUpdate.Invoke();
		}

		public void OnLevelInitialized() {
			instructionScrollRect.gameObject.SetActive(false);
		}

		public void OnLevelStarted() {
			if (!dialogService.IntroDialogTracker.HasBlocks) {
				instructionScrollRect.gameObject.SetActive(true);
			}
		}

		public void OnIntroDialogBegin() {
			instructionScrollRect.gameObject.SetActive(false);
		}

		public void OnIntroDialogEnd() {
			instructionScrollRect.gameObject.SetActive(true);
			ResetScrollPosition();
		}

		public void ResetScrollPosition() {
			// In a ScrollRect, a vertical normalized position of 1 is the top of the content.
			instructionScrollRect.verticalNormalizedPosition = 1;
		}

		protected void BuildLevelInstruction(Level level) {
			if (level.Instruction != null) {
				foreach (string blockKey in level.Instruction.InstructionBlocks) {
					lvlInstructionPainter.AddBlock(LocalizeInstruction(blockKey), false);
				}
			} else {
				// A level with no instruction still gets one block, built from this key.
				lvlInstructionPainter.AddBlock(LocalizeInstruction("INSTRUCTION MISSING"), false);
			}
		}

		protected string LocalizeInstruction(string blockKey) {
			// The prefix is added only for the lookup; if the translation is null or empty, the
			// bare key is shown instead, so an untranslated key appears as itself.
			string translatedInstruction = locaService.TryTranslate(instructionLocaPrefix + blockKey);
			return string.IsNullOrEmpty(translatedInstruction) ? blockKey : translatedInstruction;
		}
	}
}
