/*
 * Declares the UI service that links the drawing UI with the levels. Components register the
 * DrawingController and a magnifier Transform. The Notify methods pair with the tool-menu
 * visibility and tool-selection events. HandleLevelInstructionHyperLink takes Candlelight
 * HyperText link clicks, and the onLevelInstructionHyperLink event passes them on as a string.
 */
using System;
using Candlelight.UI;
using Renravio.Levels;
using UnityEngine;

namespace Renravio.Services
{
	/// <summary>
	/// The events are System.Action delegates, so subscribers attach with += and must detach with
	/// -= to stop receiving calls; the bool payloads carry visibility.
	/// </summary>
	public interface IUIServiceAccessor
	{
		/// <summary>
		/// Event raised when the toolmenu needs be visible. Should be listened to by the toolmenu's parent.
		/// </summary>
		event Action<bool> onToolMenuVisibilityChange;

		/// <summary>
		/// Event raised when the magnifier is about to be shown.
		/// </summary>
		event Action<bool> onMagnifierVisibilityChange;

		/// <summary>
		/// Called when the user selects a certain drawing tool.
		/// </summary>
		event Action<DrawingTools> onToolSelected;

		/// <summary>
		/// Called when the user clicks a hyperlink in a level instruction
		/// </summary>
		event Action<string> onLevelInstructionHyperLink;

		/// <summary>
		/// Gets the drawing controller.
		/// </summary>
		DrawingController DrawingController { get; }

		/// <summary>
		/// Registers the drawing controller.
		/// </summary>
		/// <param name="drawingController">The drawing controller.</param>
		void RegisterDrawingController(DrawingController drawingController);

		/// <summary>
		/// Registers the magnifier.
		/// </summary>
		/// <param name="magnifier">The magnifier.</param>
		void RegisterMagnifier(Transform magnifier);

		/// <summary>
		/// Notifies the listeners  < onToolMenuVisibilityChange > .
		/// </summary>
		/// <param name="isVisible">If set to <c>true</c> is visible.</param>
		void NotifyToolMenuVisibilityChange(bool isVisible);

		/// <summary>
		/// Notifies the listeners that the given tool has been selected by the user
		/// </summary>
		/// <param name="tool">The tool.</param>
		void NotifyToolSelected(DrawingTools tool);

		/// <summary>
		/// Handles the level instruction hyper link.
		/// </summary>
		/// <param name="hyperText">The hyper text.</param>
		/// <param name="linkInfo">The link info.</param>
		void HandleLevelInstructionHyperLink(HyperText hyperText, HyperText.LinkInfo linkInfo);
	}
}
