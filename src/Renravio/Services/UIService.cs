/*
 * Acts as a hub for UI objects and UI events: scene components register the drawing controller,
 * magnifier, eraser toggle button, digging screen content and input blockers here, and other code
 * reaches them through the read-only properties. The Notify and Handle methods only raise the
 * matching events. Input blocking is reference counted, so the first increase activates every
 * registered blocker and the last decrease deactivates them. Init must run before any blocker is
 * registered, because Init creates the blocker list.
 */
using System.Collections;
using System.Collections.Generic;
using Renravio.Localization;
using Renravio.Levels;
using Renravio.UI.Controllers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GarsaZo.ServiceLoader;
using Candlelight.UI;

namespace Renravio.Services {
	/////////////////////////////////////////////////////////////////////
	public class UIService : AbstractNeedInitService, IUIServiceAccessor {

		[SerializeField] MessageController messageController;

		/// <summary>
		/// Each event starts with an empty handler, so it can be raised without a null check even
		/// when nobody has subscribed.
		/// </summary>
		public event System.Action<bool> onToolMenuVisibilityChange = (a) => {};
		public event System.Action<bool> onMagnifierVisibilityChange = (a) => {};
		public event System.Action<DrawingTools> onToolSelected = (a) => {};
		public event System.Action<string> onLevelInstructionHyperLink = (a) => {};
		public event System.Action<int> onMonkeyChatter = (a) => {};
		public event System.Action onUpdateErazerStatus = () => {};
		public event System.Action onTryActivateErazerFromUI = () => {};

		private DrawingController drawingController;
		private Transform magnifier;
		private ToggleButton erazerToggleButton;
		private GameObject diggingScreenContent;

		private List<GameObject> inputBlockers;
		/// <summary>
		/// Number of outstanding block requests; blockers are active while it is above zero.
		/// </summary>
		private int inputBlockerCounter;

		public DrawingController DrawingController { get { return drawingController; } }
		public bool IsInputBlocking { get { return inputBlockerCounter > 0; } }
		public GameObject DiggingScreenContent { get { return diggingScreenContent; } }
		/// <summary>
		/// Throws a NullReferenceException if no eraser toggle button has been registered yet.
		/// </summary>
		public Transform ErazerToggleButtonTransform { get { return erazerToggleButton.transform; } }
		public MessageController MessageController { get { return messageController; } }
		public ToggleButton ErazerButton { get { return erazerToggleButton; } }

		public override string Name { get { return "UIService"; } }

		public override void Close() {}

		public override IEnumerator Init() {
			inputBlockers = new List<GameObject>();

			// Completion is reported only after waiting to the end of the current frame.
			yield return new WaitForEndOfFrame();

			initFinished.Invoke(this, true);
		}

		public void RegisterDrawingController(DrawingController drawingController) {
			this.drawingController = drawingController;
		}

		public void RegisterMagnifier(Transform magnifier) {
			this.magnifier = magnifier;
		}
		public void RegisterInputBlocker(GameObject inputBlocker) {
			inputBlockers.Add(inputBlocker);
			// A blocker registered while blocking is already active starts shown, matching the
			// others; otherwise it starts hidden.
			inputBlocker.SetActive(IsInputBlocking);
		}

		public void RegisterErazerToggleButton(ToggleButton erazerToggleButton) {
			this.erazerToggleButton = erazerToggleButton;
		}

		public void RegisterDiggingScreenContent(GameObject diggingScreenContent) {
			this.diggingScreenContent = diggingScreenContent;
		}

		public void PositionMagnifier(Vector2 pos) {
			magnifier.position = new Vector3(pos.x, pos.y, magnifier.position.z);
		}

		public void ShowMagnifier(bool state) {
			onMagnifierVisibilityChange(state);
		}

		public void IncreaseInputBlockerCounter() {
			inputBlockerCounter++;

			// Only the step from 0 to 1 touches the blockers; two nested increases leave the
			// counter at 2 and activate them once.
			if (inputBlockerCounter == 1) {
				for (int i = 0; i < inputBlockers.Count; ++i) {
					inputBlockers[i].SetActive(true);
				}
			}
		}

		public void DecreaseInputBlockerCounter() {
			// Extra decreases are ignored, so the counter never goes below zero and an unmatched
			// decrease cannot hide blockers early.
			if (inputBlockerCounter == 0) return;

			inputBlockerCounter--;

			if (inputBlockerCounter == 0) {
				for (int i = 0; i < inputBlockers.Count; ++i) {
					inputBlockers[i].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Drops all outstanding requests at once and hides every blocker regardless of the count.
		/// </summary>
		private void ResetInputBlockerCounter() {
			inputBlockerCounter = 0;
			for (int i = 0; i < inputBlockers.Count; ++i) {
				inputBlockers[i].SetActive(false);
			}
		}

		public void NotifyToolMenuVisibilityChange(bool isVisible) {
			onToolMenuVisibilityChange(isVisible);
		}

		public void NotifyToolSelected(DrawingTools tool) {
			onToolSelected(tool);
		}

		public void NotifyTryActivateErazerFromUI() {
			onTryActivateErazerFromUI();
		}

		public void HandleLevelInstructionHyperLink(HyperText hyperText, HyperText.LinkInfo linkInfo) {
			onLevelInstructionHyperLink(linkInfo.Name);
		}

		public void NotifyMonkeyChatter(int chatterId) {
			onMonkeyChatter(chatterId);
		}

		public void ToggleErazerButtonState() {
			erazerToggleButton.ToggleState();
		}

		public void UpdateErazerStatus() {
			onUpdateErazerStatus();
		}

		/// <summary>
		/// Logs an error and shows nothing when the serialized message controller is null.
		/// </summary>
		public void ShowMessage(MessageController.MessageType type) {
			if (messageController != null) {
				messageController.ShowMessage(type);
			} else {
				Debug.LogErrorFormat("SHOW MESSAGE {0}: MessageController not yet registered!", type.ToString());
			}
		}

		public void HideMessage() {
			if (messageController != null) {
				messageController.HideMessage();
			} else {
				Debug.LogError("HIDE MESSAGE: MessageController not yet registered!");
			}
		}
	}
}
