/*
 * Keeps the in-level eraser button and help button in step with level state. The eraser button is
 * shown only when the level allows the eraser and the drawing has at least one primitive. This is
 * rechecked when a tool action finishes, when the tool menu visibility changes, or when an eraser
 * status update is requested. Toggling the button asks the drawing controller to switch tools,
 * then sets the button to match the tool actually active. Several level service events are relayed
 * to serialized UnityEvents.
 */
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renravio.Levels;

namespace Renravio.UI.Controllers {
	public class LevelSlideController : MonoBehaviour {
		[SerializeField] private GameObject helpButton;
		[SerializeField] private UnityEvent onForcedActionFailed;
		[SerializeField] private UnityEvent onItemPopup;
		[SerializeField] private UnityEvent onLevelExit;

		private LevelService levelService;
		private UIService uiService;
		private TransitionService transitionService;

		public bool CanShowErazer { get {
			bool toolAllowed = levelService.Level.IsToolAllowed(DrawingTools.Erazer);
			bool toolActionFinished = levelService.Drawing.Primitives.Count > 0;
			return toolAllowed && toolActionFinished;
		} }

		public void Awake() {
			uiService = ServiceLocator.Instance.GetService<UIService>();
			levelService = ServiceLocator.Instance.GetService<LevelService>();
			transitionService = ServiceLocator.Instance.GetService<TransitionService>();

			uiService.ErazerButton.onStateOn.AddListener(OnToggleErazerOn);
			uiService.ErazerButton.onStateOff.AddListener(OnToggleErazerOff);

			levelService.onToolActionFinished += OnToolActionFinished;
			levelService.onLevelExit += OnLevelExit;
			levelService.onForcedActionFailed += onForcedActionFailed.Invoke;
			uiService.onToolMenuVisibilityChange += OnToolMenuVisibilityChange;
			uiService.onUpdateErazerStatus += UpdateErazerStatus;
			levelService.onItemPopup += onItemPopup.Invoke;
			levelService.onLevelExit += onLevelExit.Invoke;

			// Starts from the level-exit state, with the button off and hidden, then requests a
			// status update, which reaches UpdateErazerStatus through the event just subscribed.
			OnLevelExit();
			uiService.UpdateErazerStatus();
		}

		public void OnDestroy() {
			uiService.ErazerButton.onStateOn.RemoveListener(OnToggleErazerOn);
			uiService.ErazerButton.onStateOff.RemoveListener(OnToggleErazerOff);

			levelService.onItemPopup -= onItemPopup.Invoke;
			levelService.onLevelExit -= onLevelExit.Invoke;
			levelService.onToolActionFinished -= OnToolActionFinished;
			levelService.onLevelExit -= OnLevelExit;
			levelService.onForcedActionFailed -= onForcedActionFailed.Invoke;
			uiService.onToolMenuVisibilityChange -= OnToolMenuVisibilityChange;
			uiService.onUpdateErazerStatus -= UpdateErazerStatus;
		}

		public void OnToggleErazer(bool state) {
			uiService.DrawingController.TryToggleErazer(state);

			// The button takes its state from the drawing controller's tool, so if the toggle was
			// refused the button ends up matching the unchanged tool.
			uiService.ErazerButton.State = uiService.DrawingController.Tool == DrawingTools.Erazer;

			if (uiService.ErazerButton.State) {	
				uiService.DrawingController.TryShowMenu(false, false);
			}
		}

		public void OnToggleErazerOn() {
			OnToggleErazer(true);
		}

		public void OnToggleErazerOff() {
			OnToggleErazer(false);
		}

		private void UpdateErazerStatus() {
			bool canShowErazer = CanShowErazer;
			uiService.ErazerButton.gameObject.SetActive(canShowErazer);
		}

		protected void OnToolMenuVisibilityChange(bool isVisible) {
			UpdateErazerStatus();
		}

		public void OnToolActionFinished() {
			uiService.ErazerButton.gameObject.SetActive(CanShowErazer);
		}

		public void OnLevelExit() {
			uiService.ErazerButton.State = false;
			uiService.ErazerButton.gameObject.SetActive(false);

			// helpButton is optional, and this check skips it when it is unassigned.
			if (helpButton) {
				helpButton.SetActive(true);
			}
		}
	}
}
