using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using GarsaZo.ServiceLoader;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Fungus;
using Renravio.Config;
using Renravio.Levels;
using Renravio.Transitions;

namespace Renravio.Services {
	/// <summary>
	/// Provides level information and operations. This classes provides 
	/// information about the game's levels and how to interact with them.
	/// Use this service to load and exit levels, register the drawing canvas
	/// and the level object and react to digging and drawing events. 
	/// </summary>
	public class LevelService : AbstractNeedInitService {
		/// <summary>
		/// First level id that is not allowed to load in the demo.
		/// Every level with this id or a higher one is restricted to the full version!
		/// </summary>
		[SerializeField]
		int endOfDemoLevelId = 1;

		/// <summary>
		/// Global levelconfiguration asset, contains stuff like the
		/// grid size for drawing, level prefab names, transition type, etc.
		/// </summary>
		[SerializeField]
		GlobalLevelConfig levelConfig;

		/// <summary>
		/// The global level graph. Contains info on all levels, their
		/// unlock state, their relationship with each other and player 
		/// choices.
		/// </summary>
		[SerializeField]
		LevelGraph levelGraph;

		/// <summary>
		/// Needed to map from level ids to level prefab names.
		/// </summary>
		[SerializeField]
		LevelNameGenerator levelNameGenerator;

		/// <summary>
		/// Loads and unloads levels; additively and asynchronously.
		/// </summary>
		[SerializeField]
		SceneLoader sceneLoader;

		/// <summary>
		/// Name of the root container containing all islands.
		/// They get moved around for transitions.
		/// </summary>
		[SerializeField]
		string levelIslandContainerName = string.Empty;

		/// <summary>
		/// If a level island where z should always be forced,
		/// set it to that z value.
		/// If you set this value, level island must be a direct
		/// child of levelIslandContainerName.
		/// </summary>
		[SerializeField]
		float levelIslandForcedZ;

		[SerializeField]
		float helpScreenRechargeDelay = 10;

		[SerializeField]
		bool lockHelpScreenAfterUse = true;

		#region CACHED SERVICES

		UIService uiService;
		PersistenceService persistenceService;
		DialogService dialogService;
		TransitionService transitionService;
		ShopService shopService;

		#endregion

		/// <summary>
		/// Contains immediate info on the current level.
		/// </summary>
		LevelMeta currentMeta;

		/// <summary>
		/// Contains immediate info on the last played level.
		/// </summary>
		LevelMeta lastMeta;

		/// <summary>
		/// Reference to the dynamically created level object.
		/// This object contains info on the treasure position and level shape.
		/// </summary>
		Level level;

		/// <summary>
		/// Reference to the dynamically created drawing.
		/// </summary>
		Drawing drawing;

		/// <summary>
		/// Current forced action during tutorial constraints.
		/// </summary>
		int currentForcedAction = -1;

		bool allForcedActionsDone;
		int pausedForcedActionState;

		/// <summary>
		/// Set to true if digging event was successful.
		/// Consequently set to false if digging event faield.
		/// Is undefined if the digging event is irrelevant. 
		/// </summary>
		bool diggingEventSuccessful;

		/// <summary>
		/// Global registry variable for the level service.
		/// Always contains the last treasure taken by the
		/// hero.
		/// </summary>
		Item foundItem;

		/// <summary>
		/// Level Fungus flowchart instance.
		/// </summary>
		Flowchart flowchart;

		/// <summary>
		/// Notified on toolaction finished event.
		/// </summary>
		public event System.Action onToolActionFinished = () => {};

		/// <summary>
		/// Notified when a new level is registered.
		/// </summary>
		public event System.Action<Level> onLevelRegistered = a => {};

		/// <summary>
		/// Notified when a level is exit. At this point of time,
		/// the player shouldn't be able to interact with the level anymore.
		/// </summary>
		public event System.Action onLevelExit = () => {};

		/// <summary>
		/// Notified when the user digged in water (standing beyond level island).
		/// </summary>
		public event System.Action onTriedToDigInWater = () => {};

		/// <summary>
		/// Notified when the user digged into a valid position to find an item.
		/// At this point of time, FoundItem is already set.
		/// </summary>
		public event System.Action onItemFound = () => {};

		/// <summary>
		/// Notified when the user digged up an item vessel. In contrast to 
		/// onItemFound, which is only invoked for finding real items.
		/// </summary>
		public event System.Action onItemPopup = () => {};

		/// <summary>
		/// Notified when the loading of a level failed due to the 
		/// main line not finished up to this level. In this case
		/// the loading is aborted.
		/// </summary>
		public event System.Action onMainLevelLocked = () => {};

		/// <summary>
		/// Notified when the loading of a level failed due to the 
		/// secret line not finished up to this level. In this case
		/// the loading is aborted.
		/// </summary>
		public event System.Action onSecretLevelLocked = () => {};

		/// <summary>
		/// Notified when loading a level is restricted to the full version.
		/// In this case the loading is aborted.
		/// </summary>
		public event System.Action onLevelNotAllowedInDemo = () => {};

		/// <summary>
		/// Notified when a forced action failed (wrong input).
		/// </summary>
		public event System.Action onForcedActionFailed = () => {};

		/// <summary>
		/// Notified when the demo mode is activated.
		/// </summary>
		public event System.Action onDemoModeActivated = () => {};

		/// <summary>
		/// Notified when the full version is activated.
		/// </summary>
		public event System.Action onFullVersionActivated = () => {};

		/// <summary>
		/// Notified when a chat was applied that could have changed
		/// the level service's interna. This is everything but 
		/// observe counter changes.
		/// </summary>
		public event System.Action onCheatApplied = () => {};

		int preparedLoadLevelId = -1;

		public enum PrepareLoadLevelResult {
			Invalid,
			Locked,
			Allowed,
			FullVersionOnly,
		}

		public struct LevelMeta {

			public bool IsValid { get { return node != null; } }
			public string Name { get { return name; } }
			public int Id { get { return node.id; } }
			public int Order { get { return node.levelOrder; } }
			public LevelProgression Progression { get { return node.progression; } }
			public bool Finished { get { return node.progression.levelFinished; } }
			public bool Unlocked { get { return node.progression.levelUnlocked; } }
			public bool BottleMessageFound { get { return node.progression.bottleMessageFound; } }
			public bool ReplayMode { get { return replayMode; } }

			LevelService service;
			string name;
			LevelNode node;
			bool replayMode;

			public void Init(LevelService service) {
				Unset();
				this.service = service;
			}

			public void Set(string name, int id) {
				this.name = name;
				this.node = service.levelGraph.GetNode(id);
				if (this.node != null) {
					this.replayMode = this.node.progression.levelFinished;
				}
			}

			public void Unset() {
				this.name = string.Empty;
				this.node = null;
				this.replayMode = true;
			}
		}

		#region NEEDINITSERVICE_IMPL

		public override string Name { get { return "LevelService"; } }

		public override void Close() { }

		public override IEnumerator Init() {
			yield return new WaitForEndOfFrame();
			initFinished.Invoke(this, true);
		}

		public override void AfterAllInitialized() {
			this.currentMeta.Init(this);
			this.lastMeta.Init(this);
			this.persistenceService 
				= ServiceLocator.Instance.GetService<PersistenceService>();
			this.uiService = ServiceLocator.Instance.GetService<UIService>();
			this.dialogService = ServiceLocator.Instance.GetService<DialogService>();
			this.transitionService = ServiceLocator.Instance.GetService<TransitionService>();
			this.shopService = ServiceLocator.Instance.GetService<ShopService>();

			sceneLoader.onFinished.AddListener(OnEndLoad);
			sceneLoader.onBeginUnload.AddListener(OnBeginUnload);
			sceneLoader.onEnd.AddListener(transitionService.LoadLevelEnter.Events[LoadLevelEnter.Event.LevelLoaded].Invoke);
			dialogService.IntroDialogTracker.onEndBlock.AddListener(TryBeginFirstForcedAction);
			sceneLoader.onEndUnload.AddListener(transitionService.DiggingEvent.Events[DiggingEvent.Event.UnloadFinished].Invoke);
			sceneLoader.onEndUnload.AddListener(transitionService.LevelExit.Events[LevelExit.Event.UnloadFinished].Invoke);

			// Ready the help screen.
			FillHelpScreenRecharge();
		}

		#endregion

		protected void OnApplicationQuit() {
			Close();
		}

		#region HELP_SCREEN

		public bool LockHelpScreenAfterUsed { get { return this.lockHelpScreenAfterUse; } }

		float helpScreenRechargeStart;

		bool helpScreenUsed;

        public bool HasUsedHelpScreen { get { return helpScreenUsed; } }

		public float HelpScreenRechargeLevel {
			get {
				var delta = Time.time - this.helpScreenRechargeStart;
				return Mathf.Clamp01(delta / this.helpScreenRechargeDelay);
			}
		}

		public bool HelpScreenDisabled { 
        	get {
        		return level.disableHelpScreen;
        	}
        }
        
        public bool HelpScreenSuspended { 
        	get {
        		if (!level.forcedActions.HasEntries || this.allForcedActionsDone) {
        			return false;
        		}
        		if (level.suspendHelpScreenUntilForcedAction < 0) {
        			return true;
        		}
        		return this.currentForcedAction < level.suspendHelpScreenUntilForcedAction;
        	}
        }

		public bool HelpScreenRecharged { get { 
				return this.HelpScreenRechargeLevel == 1; 
			} }

		public bool HelpScreenLocked { get { return this.lockHelpScreenAfterUse && helpScreenUsed; } }

		public bool CanUseHelpScreen {
			get {
				return 
					!this.HelpScreenDisabled
					&& !this.HelpScreenSuspended
					&& !this.HelpScreenLocked
					&& this.HelpScreenRecharged;
			}
		}

		/// <summary>
		/// Resets the recharge time.
		/// </summary>
		public void ResetHelpScreenRecharge() {
			this.helpScreenRechargeStart = Time.time;
		}

		/// <summary>
		/// Sets the recharge to full.
		/// </summary>
		public void FillHelpScreenRecharge() {
			this.helpScreenRechargeStart = Time.time - this.helpScreenRechargeDelay;
		}
			
		/// <summary>
		/// Tries to use the help screen if it is recharged.
		/// </summary>
		public void TryUsingHelpScreen() {
			// Check if we can un the help screen!
			if (!this.CanUseHelpScreen) {
				return;
			}

			// Clear the drawings then draw help screen drawings.
			this.drawing.Clear();
			this.drawing.InstantiateLevelDrawings(this.level.helpScreenDrawings);

			// Mark the help screen as used.
			this.helpScreenUsed = true;

			// Restart the recharge.
			this.ResetHelpScreenRecharge();
		}

		#endregion

		#region PUBLIC_PROPS

		public int EndOfDemoLevelId { get { return endOfDemoLevelId; } }

		public string LevelName { get { return currentMeta.IsValid? currentMeta.Name : "<invalid>"; } }

		public int LevelId { get { return currentMeta.IsValid? currentMeta.Id : -1; } }

		public int LastLevelId { get { return lastMeta.IsValid? lastMeta.Id : -1; } }

		public Level Level { get { return level; } }

		public Drawing Drawing { get { return drawing; } }

		public GlobalLevelConfig Config { get { return levelConfig; } }

		public LevelGraph LevelGraph { get { return levelGraph; } }

		public Item FoundItem { get { return foundItem; } }

		public Flowchart Flowchart { get { return flowchart; } }

		public string LevelIslandContainerName { get { return levelIslandContainerName; } }

		public float LevelIslandForcedZ { get { return levelIslandForcedZ; } }

		public bool HasLevel { get { return currentMeta.IsValid; } }

		public bool LoadingFinished { get { return sceneLoader.Progress == 1; } }

		public bool LoadingSuccessful { get { return sceneLoader.Success; } }

		public bool CurrentLevelIsReplay { get { return currentMeta.IsValid && currentMeta.ReplayMode; } }

		public bool LastLevelWasReplay { get { return lastMeta.IsValid && lastMeta.ReplayMode; } }

		public bool DuringForcedAction { get { return currentForcedAction >= 0; } }

		public bool DiggingEventSuccessful { get { return diggingEventSuccessful; } }

		#endregion

		#region LOADING

		/// <summary>
		/// Prepares the load of a level and returns some information
		/// about the state of the prepare state.
		/// 
		/// You need to call LoadLevel yourself.
		/// </summary>
		/// <returns>The result of the prepare progress.</returns>
		/// <param name="levelId">The level id to prepare to load.</param>
		public PrepareLoadLevelResult PrepareLoadLevel(int levelId) {

			LevelNode node = levelGraph.GetNode(levelId);
			if (node == null) {
				Debug.LogWarningFormat("Can't load level with id <i>{0}</i>: id does not exist!", levelId);
				preparedLoadLevelId = -1;
				return PrepareLoadLevelResult.Invalid;
			}
			else if (!node.progression.levelUnlocked) {
				Debug.LogWarningFormat("Can't load level with id <i>{0}</i>: not yet unlocked!", levelId);
				onMainLevelLocked();
				if (levelGraph.IsSecretLevel(levelId) || levelId == levelGraph.LastMainLineLevel) {
					onSecretLevelLocked();
				}
				preparedLoadLevelId = -1;
				return PrepareLoadLevelResult.Locked;
			}

			bool hasGame = shopService.GamePurchased;
			if (!hasGame && levelId >= endOfDemoLevelId) {
				Debug.LogWarningFormat("Level <i>{0}</i> is beyond the scope of this demo!", levelId);
				onLevelNotAllowedInDemo();
				preparedLoadLevelId = -1;
				return PrepareLoadLevelResult.FullVersionOnly;
			}

			// everything is ok, remember id and return successful
			preparedLoadLevelId = levelId;
			return PrepareLoadLevelResult.Allowed;
		}

		/// <summary>
		/// Loads the level, which is prepared using PrepareLoadLevel.
		/// </summary>
		/// <returns><c>true</c>, if level was loaded, <c>false</c> otherwise.</returns>
		public bool LoadLevel() {
			int newLevelId = preparedLoadLevelId;
			string newLevelName = levelNameGenerator.GetName(newLevelId);
			return InternalLoadLevel(newLevelName, newLevelId);
		}

		/// <summary>
		/// Synchronously load a level with specified name:
		/// - Unloads previous level, after level unload (sceneLoader.onEndUnload)
		///   Level Exit transition is triggered
		/// - Loads new level
		/// - Set up new level in this class
		/// </summary>
		bool InternalLoadLevel(string newLevelName, int newLevelId) {
			if (newLevelName == String.Empty) {
				Debug.LogErrorFormat("Can't load scene with invalid level name <i>{0}</i>", newLevelName);
				return false;
			}

			UnloadLevel();

			currentMeta.Set(newLevelName, newLevelId);
			this.foundItem = null;

			Debug.LogFormat("Loading level id <i>{0}</i> with scene name <i>{1}</i>", 
				currentMeta.Id, currentMeta.Name);

			sceneLoader.Load(currentMeta.Name, LoadSceneMode.Additive);

			return true;
		}

		/// <summary>
		/// Invoked when a level was loaded additionally to the already
		/// loaded DraftingTable game scene. A scene is just an unity scene 
		/// with a level prefab in it (retrieved by SceneLoader class).
		/// Searches the level instance in that scene.
		/// Then sets up the level drawings, the flowchart and the tool buttons.
		/// </summary>
		public void OnEndLoad() {

			LevelDrawings drawings = this.level.drawings;
			this.drawing.InstantiateLevelDrawings(drawings);

			// Find fungus flowchart in level scene
			var scene = this.sceneLoader.Scene;
			foreach (var go in scene.GetRootGameObjects()) {
				Flowchart f = go.GetComponentInChildren<Flowchart>();
				if (f != null) {
					this.flowchart = f;
					break;
				}
			}

			if (this.flowchart == null) {
				Debug.LogErrorFormat("Level <i>{0}</i> doesn't contain any flowchart!", level);
			} else {
				this.dialogService.SetLevelBlockTrackers(this.flowchart);
			}

			var allowedTools = this.Drawing.ToolButtons;
			for (int i = 0; i < allowedTools.Count; i++) {
				ToolButton tb = allowedTools[i];
				bool allowed = this.level.IsToolAllowed(tb.tool);
				allowedTools[i].gameObject.SetActive(allowed);
			}

			// Finish forced actions, if any exists
			ResetForcedAction();

			helpScreenUsed = false;
		}

		public void RegisterDrawing(Drawing drawing) {
			this.drawing = drawing;
		}

		public void RegisterLevel(Level level) {
			this.level = level;
			this.onLevelRegistered(level);
		}

		public void RegisterGlobalFlowchart(Flowchart flowchart) {
			dialogService.UnsetGlobalBlockTrackers();
			dialogService.SetGlobalBlockTrackers(flowchart);
		}

		/// <summary>
		/// Unloads a level:
		/// - Cleans up the drawing
		/// - Notifies the level exit
		/// - Unloads the actual scene
		/// </summary>
		public void UnloadLevel() {
			if (HasLevel) {
				// clean up drawing
				Drawing.Clear();

				this.onLevelExit();

				// clean up scene
				this.flowchart = null;
				this.level = null;
				sceneLoader.Unload(currentMeta.Name);

				// clean up meta data
				this.lastMeta = currentMeta;
				currentMeta.Unset();

				this.foundItem = null;
			}
		}

		public void OnBeginUnload() {
			this.dialogService.UnsetLevelBlockTrackers();
		}

		/// <summary>
		/// Checks if conditions are right to trigger the secret level reminder.
		/// </summary>
		/// <returns><c>true</c>, if all but one main line levels are finished
		/// but at least one chest level is still untouched, <c>false</c> otherwise.</returns>
		public bool CanTriggerSecretLevelReminder() {
			return levelGraph.UnfinishedMainLineLevels == 1 && levelGraph.UnfinishedSecretLevels != 0;
		}

		/// <summary>
		/// Checks if conditions are right to trigger the secret level
		/// reminder asynchronously.
		/// </summary>
		/// <returns><c>true</c>, if levelID is second last main line level 
		/// and conditions are right, <c>false</c> otherwise.</returns>
		/// <param name="justFinishedLevelId">A main line level id.</param>
		public bool CanTriggerSecretLevelReminder(int justFinishedLevelId) {
			// we want just this^ specified justFinishedLevelId, not the one
			// that was player at last level exit.
			return justFinishedLevelId == levelGraph.SecondLastMainLineLevel && CanTriggerSecretLevelReminder();
		}

		#endregion

		#region GAMEPLAY

		/// <summary>
		/// Notifies this service that a digging event happened.
		/// Result is retrieved by DiggingEventSuccessful prop.
		/// </summary>
		/// <param name="diggingPos">The position the hero dug at. This position
		/// will be snapped to the actual grid points immediately.</param>
		public void NotifyDiggingEvent(Vector2 diggingPos) {
			// World positions will be snapped to grid size
			// The grid point the hero dug on
			Vector2 diggingPosSnapped = this.SnapToGrid(diggingPos, GlobalLevelConfig.WorldToGridMode.Nearest);

			// The real treasure position
			Vector2 treasurePos = level.Treasure.transform.position;

			// The grid point the treasure was placed
			Vector2 gridTreasurePosSnapped = this.SnapToGrid(treasurePos, GlobalLevelConfig.WorldToGridMode.Nearest);

			// first check if dig position is ON the level - this is very important...
			// if hero is digging water, we don't want to eventually find a treasure!
			if (!level.CheckIfPosOnIsland(diggingPosSnapped)) {
				// hero is digging in water -> notify event and return without action
				this.onTriedToDigInWater();
				return;
			}

			// now check if hero dug for a treasure or in an empty place
			if (diggingPosSnapped == gridTreasurePosSnapped) {
				Debug.LogFormat("Digging successful @ ({0}|{1})", diggingPosSnapped.x, diggingPosSnapped.y);
				diggingEventSuccessful = true;
			} else {
				Debug.LogFormat("Digging failed @ ({0}|{1}) - Treasure @ ({2}|{3})", 
					diggingPosSnapped.x, diggingPosSnapped.y,
					gridTreasurePosSnapped.x, gridTreasurePosSnapped.y);
				diggingEventSuccessful = false;
			}

			this.transitionService.DiggingEvent.Begin();
		}

		/// <summary>
		/// Notifies this service that a tool action finished.
		/// A tool action is when a tool (draw, erase) finished an action.
		/// </summary>
		public void NotifyToolActionFinished() {
			this.onToolActionFinished();
		}

		/// <summary>
		/// Notifies this service that a new treasure was found.
		/// </summary>
		public void NotifyItemFound(Item item) {
			bool bottleFound = false;
			if (item.UnlockCurrentLevelBottleId) {
				this.levelGraph.SetBottleFound(currentMeta.Id, true);
				bottleFound = true;
			}
			if (item.UnlockedBottleId > -1) {
				this.levelGraph.SetBottleFound(item.UnlockedBottleId, true);
				bottleFound = true;
			}
			if (bottleFound) {
				this.levelGraph.WriteToSavegame();
				this.persistenceService.WriteSavegame();
			}

			foundItem = item;
			this.onItemFound();
			if (item.ShowPopup) {
				this.onItemPopup();
			}
		}

		public void ApplyCheat(LevelGraph.Cheat cheat, bool updateProgressionChanges) {
			this.levelGraph.ApplyCheat(cheat, updateProgressionChanges);
			this.onCheatApplied();
		}

		#endregion

		#region FORCED_ACTION

		Transform tutorialErazerMarker;

		public void RegisterTutorialErazerMarker(Transform marker) {
			this.tutorialErazerMarker = marker;
		}

		void FailForcedAction() {
			onForcedActionFailed();
		}

		public ForcedActions.Entry GetForcedAction() {
			return DuringForcedAction? level.forcedActions.entries[currentForcedAction] : null;
		}

		void PlayForcedActionAnimation() {
			if (level.forcedActions.animator != null) {
				level.forcedActions.animator.Play(level.forcedActions.animatorStartState);
			}
		}

		void NextForcedActionAnimation(ForcedActions.Entry entry) {
			if (level.forcedActions.animator != null) {
				level.forcedActions.animator.SetTrigger(entry.animationTrigger);
			}
			if (this.tutorialErazerMarker != null && entry.action == ForcedActions.Action.BeginErazer) {
				Transform erazerButton = uiService.ErazerToggleButtonTransform;
				tutorialErazerMarker.position = erazerButton.position;
			}
		}

		void PauseForcedActionAnimation() {
		}

		void ResumeForcedActionAnimation() {
		}

		void StopForcedActionAnimation() {
			if (level.forcedActions.animator != null) {
				string state = level.forcedActions.animatorEndState;
				if (string.IsNullOrEmpty(state)) {
					state = level.forcedActions.animatorStartState;
				}
				level.forcedActions.animator.Play(state);
			}
		}
	
		void NextForcedAction(ForcedActions.Entry entry) {
			currentForcedAction++;
			if (currentForcedAction >= level.forcedActions.entries.Length) {
				currentForcedAction = -1;
				this.allForcedActionsDone = true;
				StopForcedActionAnimation();
				return;
			}
			var nextEntry = GetForcedAction();
			NextForcedActionAnimation(nextEntry);
		}

		bool InternalTryForcedAction(ForcedActions.Action action, out ForcedActions.Entry entry) {
			entry = GetForcedAction();
			if (entry == null) {
				// no forced action in this level
				// action is allowed (no constraints)
				return true;
			}

			// invalid test has only effect if we are actually the required forcedAction currently!
			if (entry.action != action) {

				if (action != ForcedActions.Action.ScrollText) {
					// scrollText is a special case, since it only checks after user canceled drawing
					// invalid actions lead to state reset
					FailForcedAction();
				}

				return false;
			}

			// action matches, test coordinates later
			return true;
		}

		public void ResetForcedAction() {
			currentForcedAction = -1;
			allForcedActionsDone = false;
		}

		public void TryBeginFirstForcedAction() {
			if (level.forcedActions != null && 
				level.forcedActions.animator != null &&
				level.forcedActions.HasEntries
			) {
				currentForcedAction = 0;
				PlayForcedActionAnimation();
				NextForcedActionAnimation(level.forcedActions.entries[0]);
			}
		}

		public bool TryBeginForcedAction(ForcedActions.Action action) {
			ForcedActions.Entry entry;
			var result = InternalTryForcedAction(action, out entry);
			if (!result || entry == null) {
				return result;
			} else {
				PauseForcedActionAnimation();
				return true;
			}
		}

		public void RestartFailedForcedAction() {
			ResumeForcedActionAnimation();
		}

		public bool TryForcedAction(ForcedActions.Action action, float context = 0) {
			ForcedActions.Entry entry;
			var result = InternalTryForcedAction(action, out entry);
			if (!result || entry == null) {
				return result;
			}

			// test action specific constraints
			if (ForcedActions.IsStandaloneAction(action)) {
				// erazer: advance if required count is reached
				if (entry.action == ForcedActions.Action.UseErazer) {
					entry.erazedCount++;
					if (entry.erazedCount >= entry.shapesToEraze) {
						NextForcedAction(entry);
					}
				}
				// textScroll: advance if required position is reached
				else if (entry.action == ForcedActions.Action.ScrollText) {
					float pos = 1 - context;
					if (pos >= entry.scrollPosToReach) {
						NextForcedAction(entry);
					}
					return false;
				} else {
					// every other standalone action: new action
					NextForcedAction(entry);
				}
				return true;
			} else {
				FailForcedAction();
				return false;
			}
		}

		// point constraints
		public bool TryForcedAction(ForcedActions.Action action, Vector2 pos) {
			ForcedActions.Entry entry;
			var result = InternalTryForcedAction(action, out entry);
			if (!result || entry == null) {
				return result;
			}

			// test action specific constraints
			if (ForcedActions.IsClickAction(action)) {
				Vector2 from = entry.fromPoint == null
					? pos
					: new Vector2(entry.fromPoint.transform.position.x, entry.fromPoint.transform.position.y);
				if (SnapToGrid(pos) == SnapToGrid(from)) {
					NextForcedAction(entry);
					return true;
				}
			}


			// fail either if action doesn't match or point doesn't match
			FailForcedAction();
			return false;
		}

		// line constraints
		public bool TryForcedAction(ForcedActions.Action action, IPrimitive primitive) {
			ForcedActions.Entry entry;
			var result = InternalTryForcedAction(action, out entry);
			if (!result || entry == null) {
				return result;
			}

			// drag action
			if (ForcedActions.IsDragAction(action)) {
				Vector2 from = primitive[0];
				Vector2 to = primitive[1];

				Vector2 actualFrom = entry.fromPoint == null ? from : drawing.GetLocalPoint(entry.fromPoint.transform.position);
				Vector2 actualTo = entry.toPoint == null ? to : drawing.GetLocalPoint(entry.toPoint.transform.position);

				// match if both foo == actualFoo
				if (from == actualFrom && to == actualTo) {
					NextForcedAction(entry);
					return true;
				}
			}

			FailForcedAction();
			return false;
		}

		#endregion

		#region GRIDUTILS

		public Vector2 WorldToGrid(Vector2 coordWorld, GlobalLevelConfig.WorldToGridMode mode = GlobalLevelConfig.WorldToGridMode.Nearest) {
			return this.Config.WorldToGrid(coordWorld, mode);
		}

		public Vector2 SnapToGrid(Vector2 coordWorld, GlobalLevelConfig.WorldToGridMode mode = GlobalLevelConfig.WorldToGridMode.Nearest) {
			return this.GridToWorld(WorldToGrid(coordWorld, mode));
		}

		public Vector2 GridToWorld(Vector2 coordGrid) {
			return this.Config.GridToWorld(coordGrid);
		}

		#endregion

	}

}
