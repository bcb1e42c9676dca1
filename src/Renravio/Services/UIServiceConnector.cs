/*
 * A MonoBehaviour that implements IUIServiceAccessor by delegating every member to the UIService
 * it fetches from the ServiceLocator in Awake. Its events use custom add and remove accessors, so
 * handlers attached through the connector are stored on the UIService itself and stay there until
 * removed through either object, even after this component is destroyed. The remaining methods and
 * the DrawingController property pass straight through to the service.
 */
using System;

using UnityEngine;

using GarsaZo.ServiceLoader;

using Renravio.Levels;
using Renravio.UI.Controllers;

namespace Renravio.Services
{
	public class UIServiceConnector : MonoBehaviour, IUIServiceAccessor 
	{
		#region Members
		
		/// <summary>
		/// Set in Awake and protected so subclasses can reach it; any member used before Awake
		/// dereferences null.
		/// </summary>
		protected UIService uiService;

		#endregion

		#region Methods
		
		/// <summary>
		/// Ons the awake.
		/// </summary>
		protected void Awake() {
			this.uiService = ServiceLocator.Instance.GetService<UIService>();
		}

		#endregion
		/// <summary>
		/// Adding a handler here before Awake has run throws, because the accessor reads uiService.
		/// </summary>
		public event Action<bool> onToolMenuVisibilityChange
		{
			add{this.uiService.onToolMenuVisibilityChange += value;}
			remove{this.uiService.onToolMenuVisibilityChange -= value;}
		}
		public event Action<bool> onMagnifierVisibilityChange
		{
			add{this.uiService.onMagnifierVisibilityChange += value;}
			remove{this.uiService.onMagnifierVisibilityChange -= value;}
		}
		public event Action<DrawingTools> onToolSelected
		{
			add{this.uiService.onToolSelected += value;}
			remove{this.uiService.onToolSelected -= value;}
		}
		public event Action<string> onLevelInstructionHyperLink
		{
			add{this.uiService.onLevelInstructionHyperLink += value;}
			remove{this.uiService.onLevelInstructionHyperLink -= value;}
		}
		public DrawingController DrawingController
		{
			get { return this.uiService.DrawingController; }
		}
		public void NotifyToolMenuVisibilityChange(bool isVisible)
		{
			this.uiService.NotifyToolMenuVisibilityChange(isVisible);
		}
		public void NotifyToolSelected(DrawingTools tool)
		{
			this.uiService.NotifyToolSelected(tool);
		}
		public void RegisterDrawingController(DrawingController drawingController)
		{
			this.uiService.RegisterDrawingController(drawingController);
		}
		public void RegisterMagnifier(Transform magnifier)
		{
			this.uiService.RegisterMagnifier(magnifier);
		}
		public void RegisterErazerToggleButton(ToggleButton erazerToggleButton)
		{
			this.uiService.RegisterErazerToggleButton(erazerToggleButton);
		}
		public void HandleLevelInstructionHyperLink(Candlelight.UI.HyperText hyperText, Candlelight.UI.HyperText.LinkInfo linkInfo)
		{
			this.uiService.HandleLevelInstructionHyperLink(hyperText, linkInfo);
		}
		public void ShowMessage(MessageController.MessageType type)
		{
			this.uiService.ShowMessage(type);
		}
		public void HideMessage()
		{
			this.uiService.HideMessage();
		}
	}
}
