/*
 * Builds and holds every screen transition of the game as a component on this service's own
 * GameObject. Init adds each transition component, registers it in transDict under its class name,
 * and registers each of its UnityEvents in eventDict as "ClassName.EventName". AfterAllInitialized
 * then hands this service to every registered transition through InitServices. Other code reaches
 * a transition through the typed properties, the int, string or TransitionEnum indexers, or Begin
 * and End by name, and reaches a transition's event through GetEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Renravio.UI;
using Renravio.UI.Controllers;
using Renravio.Transitions;
using Renravio.Levels;
using GarsaZo.ServiceLoader;

namespace Renravio.Services
{
	public class TransitionService : AbstractNeedInitService
	{
		/// <summary>
		/// Set in the Inspector and exposed unchanged through SceneLoader and Config; nothing here
		/// checks them for null.
		/// </summary>
		[SerializeField] private SceneLoader sceneLoader = null;
		[SerializeField] private GameScreenConfig config = null;
		/// <summary>
		/// When true, DiggingEvent fades the event music in before it waits for the digging screen
		/// to quit, and fades it out afterwards.
		/// </summary>
		[SerializeField] private bool autoPlayEventMusic = true;

		/// <summary>
		/// One field per transition component; each is assigned inside its AddTrans call in Init
		/// and is null until Init runs.
		/// </summary>
		private InitGame initGame;
		private FirstStart firstStart;
		private NormalStart normalStart;
		private ShowLoadingScreen showLoadingScreen;
		private HideLoadingScreen hideLoadingScreen;
		private BeginPlayLaunch beginPlayLaunch;
		private WaitPlayLaunch waitPlayLaunch;
		private EndPlayLaunch endPlayLaunch;
		private BeginPlayIntro beginPlayIntro;
		private WaitPlayIntro waitPlayIntro;
		private EndPlayIntro endPlayIntro;
		private BeginPlayCredits beginPlayCredits;
		private EndPlayCredits endPlayCredits;
		private MapEnter mapEnter;
		private BeginMapEnter beginMapEnter;
		private LoadMapEnter loadMapEnter;
		private EndMapEnter endMapEnter;
		private MapExit mapExit;
		private LevelEnter levelEnter;
		private BeginLevelEnter beginLevelEnter;
		private LoadLevelEnter loadLevelEnter;
		private EndLevelEnter endLevelEnter;
		private LevelExit levelExit;
		private LevelCanceled levelCanceled;
		private DiggingEvent diggingEvent;
		private ReplayIntro replayIntro;
		private ReplayCredits replayCredits;

		/// <summary>
		/// Transitions keyed by class name when registered; also read by int and TransitionEnum
		/// through the indexers, and walked by index in AfterAllInitialized.
		/// </summary>
		private EnumDict<TransitionEnum, Transition> transDict;
		/// <summary>
		/// Transition events keyed as "ClassName.EventName", filled only by AddTrans.
		/// </summary>
		private Dictionary<string, UnityEvent> eventDict;

		public SceneLoader SceneLoader { get { return sceneLoader; } }
		public GameScreenConfig Config { get { return config; } }
		public InitGame InitGame { get { return initGame; } }
		public FirstStart FirstStart { get { return firstStart; } }
		public NormalStart NormalStart { get { return normalStart; } }
		public ShowLoadingScreen ShowLoadingScreen { get { return showLoadingScreen; } }
		public HideLoadingScreen HideLoadingScreen { get { return hideLoadingScreen; } }
		public BeginPlayLaunch BeginPlayLaunch { get { return beginPlayLaunch; } }
		public WaitPlayLaunch WaitPlayLaunch { get { return waitPlayLaunch; } }
		public EndPlayLaunch EndPlayLaunch { get { return endPlayLaunch; } }
		public BeginPlayIntro BeginPlayIntro { get { return beginPlayIntro; } }
		public WaitPlayIntro WaitPlayIntro { get { return waitPlayIntro; } }
		public EndPlayIntro EndPlayIntro { get { return endPlayIntro; } }
		public BeginPlayCredits BeginPlayCredits { get { return beginPlayCredits; } }
		public EndPlayCredits EndPlayCredits { get { return endPlayCredits; } }
		public MapEnter MapEnter { get { return mapEnter; } }
		public BeginMapEnter BeginMapEnter { get { return beginMapEnter; } }
		public LoadMapEnter LoadMapEnter { get { return loadMapEnter; } }
		public EndMapEnter EndMapEnter { get { return endMapEnter; } }
		public MapExit MapExit { get { return mapExit; } }
		public BeginLevelEnter BeginLevelEnter { get { return beginLevelEnter; } }
		public LoadLevelEnter LoadLevelEnter { get { return loadLevelEnter; } }
		public EndLevelEnter EndLevelEnter { get { return endLevelEnter; } }
		public LevelExit LevelExit { get { return levelExit; } }
		public LevelCanceled LevelCanceled { get { return levelCanceled; } }
		public DiggingEvent DiggingEvent { get { return diggingEvent; } }
		public ReplayIntro ReplayIntro { get { return replayIntro; } }
		public ReplayCredits ReplayCredits { get { return replayCredits; } }

		/// <summary>
		/// Count and the indexers read transDict, which is created in Init, so using them before
		/// Init throws NullReferenceException.
		/// </summary>
		public int Count { get { return transDict.Count; } }
		public bool AutoPlayEventMusic { get { return autoPlayEventMusic; } }

		/// <summary>
		/// Three lookups into one dictionary; the string form takes the registered class name, e.g.
		/// this["LevelExit"] returns the LevelExit component.
		/// </summary>
		public Transition this[int transition] { get { return transDict[transition]; } }
		public Transition this[string transition] { get { return transDict[transition]; } }
		public Transition this[TransitionEnum transition] { get { return transDict[transition]; } }

		//=========================================================================
		//=========================================================================
		public UnityEvent GetEvent(string transitionEvent)
		{
			// The dictionary indexer throws KeyNotFoundException for an unknown name; e.g.
			// "DiggingEvent.ItemConfirmed" returns the ItemConfirmed event of the DiggingEvent
			// component.
			return eventDict[transitionEvent];
		}

		//=========================================================================
		//=========================================================================
		private void AddTrans<TEnum>(EventTransition<TEnum> transition)
			where TEnum : System.IComparable, System.IConvertible, System.IFormattable
		{
			// GetType gives the runtime class, so the key is the concrete name such as "MapEnter",
			// not the generic base type.
			var type = transition.GetType();
			string name = type.Name;
			transDict[name] = transition;
			for (int i = 0; i < transition.Events.Count; ++i)
			{
				// Event i is named after TEnum's entry at index i, e.g. index 2 of
				// DiggingEvent.Event gives "DiggingEvent.DiggingScreenQuit".
				string eventName = string.Format("{0}.{1}", type.Name, EnumMeta<TEnum>.GetEntry(i).Name);
				// Dictionary.Add throws ArgumentException if the same name is added twice, so each
				// transition class can be registered once per dictionary.
				eventDict.Add(eventName, transition.Events[i]);
			}
		}

		//=========================================================================
		//=========================================================================
		public override string Name { get { return "TransitionService"; } }

		/// <summary>
		/// Nothing is released here; the transition components stay on the GameObject.
		/// </summary>
		public override void Close()
		{
		}

		public override IEnumerator Init()
		{
			var serviceObject = gameObject;
			transDict = new EnumDict<TransitionEnum, Transition>();
			// The count is only an initial capacity; the dictionary grows as AddTrans adds more
			// events.
			eventDict = new Dictionary<string, UnityEvent>(EnumMeta<TransitionEnum>.Count);

			// Each line adds the component to this GameObject, keeps it in its field, and
			// registers it and its events in one step.
			AddTrans(initGame = serviceObject.AddComponent<InitGame>());
			AddTrans(firstStart = serviceObject.AddComponent<FirstStart>());
			AddTrans(normalStart = serviceObject.AddComponent<NormalStart>());
			AddTrans(showLoadingScreen = serviceObject.AddComponent<ShowLoadingScreen>());
			AddTrans(hideLoadingScreen = serviceObject.AddComponent<HideLoadingScreen>());
			AddTrans(beginPlayLaunch = serviceObject.AddComponent<BeginPlayLaunch>());
			AddTrans(waitPlayLaunch = serviceObject.AddComponent<WaitPlayLaunch>());
			AddTrans(endPlayLaunch = serviceObject.AddComponent<EndPlayLaunch>());
			AddTrans(beginPlayIntro = serviceObject.AddComponent<BeginPlayIntro>());
			AddTrans(waitPlayIntro = serviceObject.AddComponent<WaitPlayIntro>());
			AddTrans(endPlayIntro = serviceObject.AddComponent<EndPlayIntro>());
			AddTrans(beginPlayCredits = serviceObject.AddComponent<BeginPlayCredits>());
			AddTrans(endPlayCredits = serviceObject.AddComponent<EndPlayCredits>());
			AddTrans(mapEnter = serviceObject.AddComponent<MapEnter>());
			AddTrans(beginMapEnter = serviceObject.AddComponent<BeginMapEnter>());
			AddTrans(loadMapEnter = serviceObject.AddComponent<LoadMapEnter>());
			AddTrans(endMapEnter = serviceObject.AddComponent<EndMapEnter>());
			AddTrans(mapExit = serviceObject.AddComponent<MapExit>());
			AddTrans(levelEnter = serviceObject.AddComponent<LevelEnter>());
			AddTrans(beginLevelEnter = serviceObject.AddComponent<BeginLevelEnter>());
			AddTrans(loadLevelEnter = serviceObject.AddComponent<LoadLevelEnter>());
			AddTrans(endLevelEnter = serviceObject.AddComponent<EndLevelEnter>());
			AddTrans(levelExit = serviceObject.AddComponent<LevelExit>());
			AddTrans(levelCanceled = serviceObject.AddComponent<LevelCanceled>());
			AddTrans(diggingEvent = serviceObject.AddComponent<DiggingEvent>());
			AddTrans(replayIntro = serviceObject.AddComponent<ReplayIntro>());
			AddTrans(replayCredits = serviceObject.AddComponent<ReplayCredits>());

			// initFinished is invoked only after the end of the current frame, not in the same
			// step as the components are added.
			yield return new WaitForEndOfFrame();
			initFinished.Invoke(this,true);
		}

		public override void AfterAllInitialized()
		{
			// Passes this service to each transition by index, from 0 to Count - 1; this runs
			// after Init has filled transDict.
			for (int i = 0; i < transDict.Count; ++i)
				transDict[i].InitServices(this);
		}

		/// <summary>
		/// Runs a transition by its class name, e.g. Begin("MapExit"); an unknown name fails in the
		/// indexer lookup.
		/// </summary>
		public void Begin(string transition)
		{
			this[transition].Begin();
		}

		public void End(string transition)
		{
			this[transition].End();
		}
	}
}
