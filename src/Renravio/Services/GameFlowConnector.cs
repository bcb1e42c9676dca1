using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GarsaZo.ServiceLoader;

namespace Renravio.Services
{
	/// <summary>
	/// Handling global game menu services and transitions for screens.
	/// </summary>
	public class GameFlowConnector : MonoBehaviour 
	{
		private GameScreenService screenService;
		private TransitionService transitionService;

		/// <summary>
		/// Transition name - event dictionary
		/// </summary>
		private Dictionary<string, UnityEvent> eventDict;

		#region Methods

		/// <summary>
		/// Ons the awake.
		/// </summary>
		private void Awake()
		{
			screenService = ServiceLocator.Instance.GetService<GameScreenService>();
			transitionService = ServiceLocator.Instance.GetService<TransitionService>();
		}
		#endregion

		#region TransitionEvent

		/// <summary>
		/// Invoke the specified transitionEvent.
		/// </summary>
		/// <param name="transitionEvent">Transition event.</param>
		public void Invoke(string transitionEvent)
		{
			this.transitionService.GetEvent (transitionEvent).Invoke();
		}
		#endregion

		#region Transition

		/// <summary>
		/// Begin the specified transition.
		/// </summary>
		/// <param name="transition">Transition.</param>
		public void Begin(string transition)
		{
			this.transitionService.Begin (transition);
		}

		/// <summary>
		/// End the specified transition.
		/// </summary>
		/// <param name="transition">Transition.</param>
		public void End(string transition)
		{
			this.transitionService.End (transition);
		}
		#endregion

		#region Screens

		/// <summary>
		/// Pushes the screen.
		/// </summary>
		/// <param name="screen">Screen.</param>
		public void PushScreen(GameScreen screen)
		{
			this.screenService.PushScreen (screen);
		}
		
		/// <summary>
		/// Pushes the screen.
		/// </summary>
		/// <param name="screen">Screen.</param>
		public void PushScreen(string screen)
		{
			this.screenService.PushScreen (screen);
		}

		/// <summary>
		/// Pops the screen.
		/// </summary>
		/// <param name="screen">Screen to pop.</param>
		public void PopScreen(GameScreen screen)
		{
			this.screenService.PopScreen (screen);
		}
		
		/// <summary>
		/// Pops the screen.
		/// </summary>
		/// <param name="screen">Screen to pop.</param>
		public void PopScreen(string screen)
		{
			this.screenService.PopScreen (screen);
		}
		
		/// <summary>
		/// Pops the top screen from group.
		/// </summary>
		/// <param name="group">Group.</param>
		public void PopTopScreen(string group)
		{
			this.screenService.PopTopScreen (group);
		}
		
		/// <summary>
		/// Pops all screens from group.
		/// </summary>
		/// <param name="group">Group.</param>
		public void PopAllScreens(string group)
		{
			this.screenService.PopAllScreens (group);
		}
		
		/// <summary>
		/// Shows the single screen.
		/// </summary>
		/// <param name="screen">Screen.</param>
		public void ShowSingleScreen(GameScreen screen)
		{
			this.screenService.ShowSingleScreen (screen);
		}

		/// <summary>
		/// Shows the single screen.
		/// </summary>
		/// <param name="screen">Screen.</param>
		public void ShowSingleScreen(string screen)
		{
			this.screenService.ShowSingleScreen (screen);
		}
		#endregion
	}
}
