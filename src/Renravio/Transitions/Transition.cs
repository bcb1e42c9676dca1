/*
 * Base for transitions built on EventCoroutine. InitServices must be called first: it stores the
 * owning TransitionService and fetches the level, persistence, UI, dialog, screen and audio
 * services that the getters expose. The wait helpers attach this coroutine to a completion event,
 * start the work (another transition, a scene load or an unload), and return a WaitForUnityEvent,
 * so a transition coroutine can yield until that work signals its end.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GarsaZo;
using GarsaZo.Generals;
using GarsaZo.ServiceLoader;

using Renravio.Levels;
using Renravio.Services;

namespace Renravio.Transitions
{
	public class Transition : EventCoroutine
    {
        private LevelService levelService;
		public LevelService LevelService
		{
			get{return this.levelService;}
		}
		
		private PersistenceService persistenceService;
		public PersistenceService PersistenceService
		{
			get{return this.persistenceService;}
		}
		
		private UIService uiService;
		public UIService UIService
		{
			get{return this.uiService;}
		}
		
		private DialogService dialogService;
		public DialogService DialogService
		{
			get{return this.dialogService;}
		}
		
		private GameScreenService gameScreenService;
		public GameScreenService GameScreenService
		{
			get{return this.gameScreenService;}
		}
		
		private AudioService audioService;
		public AudioService AudioService
		{
			get{return this.audioService;}
		}

		/// <summary>
		/// Read through levelService on each access, so it follows the service's current level and
		/// needs InitServices first.
		/// </summary>
		public Level Level
		{
			get{return this.levelService.Level;}
		}
		
		public LevelGraph LevelGraph
		{
			get{return this.levelService.LevelGraph;}
		}

		private TransitionService trans;
		public TransitionService Trans
		{
			get{return this.trans;}
		}
		
		/// <summary>
		/// SceneLoader and Config come from the TransitionService passed to InitServices; before
		/// that, trans is null.
		/// </summary>
		public SceneLoader SceneLoader
		{
			get{return this.trans.SceneLoader;}
		}
		
		public GameScreenConfig Config
		{
			get{return this.trans.Config;}
		}

		/// <summary>
		/// Virtual so subclasses can fetch more services; an override should call the base so these
		/// fields are set.
		/// </summary>
		public virtual void InitServices(TransitionService trans)
		{
			this.trans = trans;
			
			this.levelService = ServiceLocator.Instance.GetService<Services.LevelService>();
			this.persistenceService = ServiceLocator.Instance.GetService<Services.PersistenceService>();
			this.uiService = ServiceLocator.Instance.GetService<Services.UIService>();
			this.dialogService = ServiceLocator.Instance.GetService<Services.DialogService>();
			this.gameScreenService = ServiceLocator.Instance.GetService<Services.GameScreenService>();
			this.audioService = ServiceLocator.Instance.GetService<Services.AudioService>();
		}

		/// <summary>
		/// Attaches to onEnd before calling Begin, so the listener is in place even if the
		/// transition ends during Begin.
		/// </summary>
		public void BeginWaitForTransition (Transition transition)
		{
			this.AttachToEvent(transition.onEnd);
			transition.Begin();
		}
		public WaitForUnityEvent WaitForTransition (Transition transition)
		{
			this.BeginWaitForTransition(transition);
			return this.WaitForEvent ();
        }
        public WaitForUnityEvent WaitForShowLoadingScreen()
        {
            return WaitForTransition(this.Trans.ShowLoadingScreen);
        }
        public WaitForUnityEvent WaitForHideLoadingScreen()
        {
            return WaitForTransition(this.Trans.HideLoadingScreen);
        }
		/// <summary>
		/// Additive loading keeps the scenes already loaded alongside the new one.
		/// </summary>
		public void BeginWaitForLoadScene(string loadScene)
		{
			this.AttachToEvent (this.SceneLoader.onEnd);
			this.SceneLoader.Load(loadScene, LoadSceneMode.Additive);
		}
        public WaitForUnityEvent WaitForLoadScene(string loadScene)
        {
			this.BeginWaitForLoadScene(loadScene);
			return this.WaitForEvent();
        }
		public void BeginWaitForUnloadScene(string unloadScene)
		{
			// Screens are deregistered before the unload starts, while the scene can still be
			// looked up by name.
			Scene scene = SceneManager.GetSceneByName(unloadScene);
			this.GameScreenService.DeregisterScreensFromScene (scene);
			this.AttachToEvent (this.SceneLoader.onEndUnload);
			this.SceneLoader.Unload (unloadScene);
		}
		public WaitForUnityEvent WaitForUnloadScene (string unloadScene)
		{
			this.BeginWaitForUnloadScene(unloadScene);
			return this.WaitForEvent ();
		}
	}
}
