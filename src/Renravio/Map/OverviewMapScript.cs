/*
 * Drives the scrollable overview map: it wires the plotter, rect culling and island visualizer
 * together, keeps culling in step with scrolling, and plays the progression animations after a
 * level result. PrepareContentUpdate turns ProgressionChanges into a ContentUpdateParams snapshot
 * and writes the ship's target level into the savegame. It runs before each savegame write and, if
 * nothing prepared it, when ContentUpdate starts. ContentUpdate, fired by transition events, runs
 * ContentUpdateCoroutine, which blocks input and plays the ship, scroll, island, cloud, line and
 * ship-move steps in fixed order before clearing the prepared state and ProgressionChanges.
 * StopContentUpdate aborts that sequence and undoes its input block.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Levels;
using Renravio.Oogatron;
using Renravio.Transitions;

namespace Renravio.Map
{
    public class OverviewMapScript : MonoBehaviour
    {               
        /// <summary>
        /// Normalized scroll position applied in Awake; ScrollToLevelId then replaces it whenever
        /// GetNode finds startLevelId, x always becoming 0.5.
        /// </summary>
        [SerializeField]
        public Vector2 startScrollPos = new Vector2( 0.0f, 1.0f);
        [SerializeField]
        public int startLevelId = -1;

        /// <summary>
        /// Seconds between IsAnimating polls while the coroutine waits for cloud or ship
        /// animations.
        /// </summary>
        [SerializeField]
        private float animationCheckInterval = 0.1f;
        [SerializeField]
        private RectCulling.PhaseAxis preferredRectCullingAxis;
        
        // Events
        [SerializeField]
        public UnityEvent onUnlockedLevelClicked;
        
        /// <summary>
        /// When zero, the coroutine polls the cloud's IsAnimating; any other value is waited out as
        /// a fixed number of seconds instead. The two ship fields below work the same way for the
        /// disappear and appear animations.
        /// </summary>
        [SerializeField]
        private float cloudDisappearAnimationLengthOverwrite;        
        [SerializeField]
        private float shipDisappearAnimationLengthOverwrite;
        [SerializeField]
        private float shipAppearAnimationLengthOverwrite;
        
        // Service references
        private LevelService levelService;
        private UIService uiService;
        private PersistenceService persistenceService;        
        private AudioService audioService;
        private TransitionService transitionService;
        
        // map references
        private ScrollRect scrollRect;
        private RectTransform viewportTrans;
        private RectTransform contentTrans;
        private Plotter plotter;
        private RectCullingComponent rectCullingComponent;
        private IslandVisualizer islandVisualizer;
        
        // content updating info
        private Rect viewportRect;
        private Rect contentRect;
        /// <summary>
        /// Filled by PrepareContentUpdate and read by ContentUpdateCoroutine; each level id left at
        /// -1 marks a step the coroutine skips.
        /// </summary>
        private ContentUpdateParams updateParams;
        private Coroutine contentUpdateCoroutine;
        /// <summary>
        /// True from the coroutine's first line until it finishes or StopContentUpdate runs;
        /// ContentUpdate ignores triggers while it is set.
        /// </summary>
        private bool contentUpdateRunning;
        /// <summary>
        /// Set at the end of PrepareContentUpdate and cleared with the running flag, so one
        /// preparation feeds exactly one coroutine run.
        /// </summary>
        private bool contentUpdatePrepared;
        /// <summary>
        /// Only the first prepare with a saved ship scrolls to that ship; later ones leave the
        /// scroll position alone unless a new level is unlocked.
        /// </summary>
        private bool firstContentUpdate = true; 

        private void Awake() 
        {
            Singleton<OverviewMapScript>.RegisterInstance( this);

            // Get components from hierarchy
            this.plotter = GetComponentInChildren<Plotter>();
            this.rectCullingComponent = GetComponentInChildren<RectCullingComponent>();            
            this.islandVisualizer = GetComponentInChildren<IslandVisualizer>();
            this.scrollRect = GetComponentInChildren<ScrollRect>();

            // Grab service references
            this.uiService = ServiceLocator.Instance.GetService<UIService>();
            this.persistenceService = ServiceLocator.Instance.GetService<PersistenceService>();
            this.levelService = ServiceLocator.Instance.GetService<LevelService>();
            this.audioService = ServiceLocator.Instance.GetService<AudioService>();
            this.transitionService = ServiceLocator.Instance.GetService<TransitionService>();

            // Register event handlers
            this.levelService.onCheatApplied += OnCheatApplied;

            this.transitionService.DiggingEvent.Events[ DiggingEvent.Event.UpdateOverviewMap].AddListener( this.ContentUpdate);
            this.transitionService.LevelCanceled.Events[ Transitions.LevelCanceled.Event.UpdateOverviewMap].AddListener( this.ContentUpdate);
            this.transitionService.EndMapEnter.Events[ Transitions.EndMapEnter.Event.UpdateOverviewMap].AddListener( this.ContentUpdate);
            this.transitionService.FirstStart.Events[ Transitions.FirstStart.Event.UpdateOverviewMap].AddListener( this.ContentUpdate);
            // Preparing before each savegame write means the ship target stored in
            // PrepareContentUpdate is part of the written savegame.
            this.persistenceService.onBeforeWriteSavegame += this.PrepareContentUpdate;

            // Initialize components
            this.rectCullingComponent.Init( this.levelService.LevelGraph.NodeRects, this.plotter.MaxLineCount, preferredRectCullingAxis);      
            this.plotter.Init();      
            this.islandVisualizer.Init();               

            // Get position info
            //     Fetch necessary components from scroll rect
            this.viewportTrans = this.scrollRect.viewport;
            this.contentTrans = this.scrollRect.content;
            // Content scale is forced to one so the unscaled rect sizes used in ScrollToLevelId
            // match what is shown.
            this.contentTrans.transform.localScale = Vector3.one;

            //     Position content according to settings
            this.scrollRect.normalizedPosition = this.startScrollPos;
            // Leaves startScrollPos in place when GetNode returns no node for startLevelId.
            ScrollToLevelId( this.startLevelId);
        }

        public void OnDestroy()
        {
            // Remove event handler callbacks
            this.levelService.onCheatApplied -= OnCheatApplied;

            // Every registration made in Awake is undone here before the singleton entry is
            // removed.
            this.persistenceService.onBeforeWriteSavegame -= this.PrepareContentUpdate;

            this.transitionService.DiggingEvent.Events[ DiggingEvent.Event.UpdateOverviewMap].RemoveListener( this.ContentUpdate);
            this.transitionService.LevelCanceled.Events[ Transitions.LevelCanceled.Event.UpdateOverviewMap].RemoveListener( this.ContentUpdate);
            this.transitionService.EndMapEnter.Events[ Transitions.EndMapEnter.Event.UpdateOverviewMap].RemoveListener( this.ContentUpdate);
            this.transitionService.FirstStart.Events[ Transitions.FirstStart.Event.UpdateOverviewMap].RemoveListener( this.ContentUpdate);

            Singleton<OverviewMapScript>.DeregisterInstance( this);
        }

        // Content updates ======================================= //
        // ======================================= Content updates //
               
        public void ScrollingContentUpdate()
        {
            // The content rect, taken relative to the viewport, is what the culling component
            // tests the level node rects against.
            var contentRect = RectTransformUtility.RectTransformToRelativeRect( this.viewportTrans, this.contentTrans);

            this.rectCullingComponent.UpdateCulling( contentRect);            
        }

        public void ContentUpdate()
        {
            // A trigger arriving while the sequence plays is dropped, not queued.
            if ( this.contentUpdateRunning)
            {
                return;
            }

            // Normally already prepared by a savegame write; otherwise it is prepared now so the
            // coroutine does not read stale params.
            if ( !this.contentUpdatePrepared)
            {
                this.PrepareContentUpdate();
            }

            this.contentUpdateCoroutine = StartCoroutine( ContentUpdateCoroutine());
        }

        public void StopContentUpdate()
        {
            // Can be called when nothing runs: the input counter is decremented only if the
            // coroutine had incremented it, keeping increase and decrease paired.
            if ( this.contentUpdateCoroutine != null)
            {
                StopCoroutine( this.contentUpdateCoroutine);
            }
            this.contentUpdateCoroutine = null;

            if ( this.contentUpdateRunning)
            {
                this.contentUpdateRunning = false;
                this.contentUpdatePrepared = false;
                this.uiService.DecreaseInputBlockerCounter();
            }

            // Pending progression changes are dropped in every case, so an aborted sequence is not
            // replayed later.
            ProgressionChanges.Reset();
        }                
        // ======================================= Content updates //
        // Content updates ======================================= //

        // Initialization ======================================== //
        // ======================================== Initialization //

        public void Clear()
        {
            // Removes all plotted lines and island state, then places the ship at its saved level,
            // or at the first main-line level when the savegame holds -1.
            plotter.Clear();
            islandVisualizer.Clear();

            int currentShipLevelId = this.persistenceService.Savegame.shipLevelId;
            if ( currentShipLevelId == -1)
            {
                currentShipLevelId = this.levelService.LevelGraph.FirstMainLineLevel;
            }         
            islandVisualizer.UpdateShip( currentShipLevelId);
        }

        public void Reset()
        {
            Clear();
        }

        // ========================================= Initialization //
        // Initialization ======================================== //

        // Callbacks ============================================= //
        // ============================================= Callbacks //

        public void LevelClickedCallback( GameObject source)
        {
            LevelData levelData = source.GetComponent<LevelData>();
            int levelId = levelData.levelId;

            // onUnlockedLevelClicked fires only for Allowed; any other PrepareLoadLevel result
            // leaves the click without effect here.
            LevelService.PrepareLoadLevelResult prepareResult = this.levelService.PrepareLoadLevel( levelId);
            if ( prepareResult == LevelService.PrepareLoadLevelResult.Allowed)
            {
                onUnlockedLevelClicked.Invoke();
            }
        }

        public void OnCheatApplied()
        {
            Clear();
        }

        public void OnValuechanged()
        {   
            // Re-runs culling for the current scroll position so lines follow the visible islands.
            ScrollingContentUpdate();             
        }

        // ============================================= Callbacks //        
        // Callbacks ============================================= //

        // Private helpers ======================================= //
        // ======================================= Private helpers //

        private struct ContentUpdateParams
        {
            /// <summary>
            /// Snapshot of one update; level ids at -1 skip their step, and each line is tested
            /// through LineId.IsValid in the coroutine.
            /// </summary>
            public int scrollLevelId;
            public int cloudLevelId;
            public int islandUpdateLevelId;
            public int fromShipLevelId;
            public int toShipLevelId;
            public LineId mainLevelLineId;
            public LineId secretLevelLineId;
        }

        private void PrepareContentUpdate()
        {            
            // Brevity
            LevelGraph graph = this.levelService.LevelGraph;
            int invalidId = -1;

            // Booleans
            bool hasMainLineLev = graph.UnfinishedMainLineLevels > 1;   // CAREFUL: Everything <=1 is the OK end level...
            bool hasUnlockedLev = ProgressionChanges.UnlockedLevelIdCount > 0;
            // Of the up to two unlocked ids, the first that is a secret level is taken, else -1;
            // the main-line choice below works the same way.
            int unlockedSecLev = graph.IsSecretLevel( ProgressionChanges.UnlockedLevelId1)
                ? ProgressionChanges.UnlockedLevelId1 
                : graph.IsSecretLevel( ProgressionChanges.UnlockedLevelId2)
                    ? ProgressionChanges.UnlockedLevelId2
                    : invalidId;
            int unlockedMainLev1 = graph.IsMainLineLevel( ProgressionChanges.UnlockedLevelId1)
                ? ProgressionChanges.UnlockedLevelId1
                : graph.IsMainLineLevel( ProgressionChanges.UnlockedLevelId2)
                    ? ProgressionChanges.UnlockedLevelId2
                    : invalidId;

            bool newSecLevel = unlockedSecLev != invalidId;
            bool newMainLevel = unlockedMainLev1 != invalidId;
            // The end level is the last main-line level; unlocking it changes where the main line
            // starts and adds a cloud animation.
            bool newEndLevel = unlockedMainLev1 == graph.LastMainLineLevel;
            // A savegame ship id of -1 means no ship has been placed yet.
            bool isShipMissing = this.persistenceService.Savegame.shipLevelId == invalidId;

            // Already prepared, for example by an earlier savegame write, and no new main level:
            // the existing params are kept. A new main level re-prepares and overwrites them.
            if ( contentUpdatePrepared && !newMainLevel)
            {
                return;
            }

            // Start updating island
            this.updateParams.islandUpdateLevelId = this.updateParams.fromShipLevelId = this.updateParams.toShipLevelId = this.updateParams.cloudLevelId = this.updateParams.scrollLevelId = 
                this.updateParams.mainLevelLineId.fromId = this.updateParams.mainLevelLineId.toId = this.updateParams.secretLevelLineId.fromId = this.updateParams.secretLevelLineId.toId = invalidId;
            
            // Every field was reset to -1 just above; the affected island is the finished level,
            // or the found bottle id when no level was finished.
            if ( ProgressionChanges.FinishedLevelId != invalidId)
            {
                this.updateParams.islandUpdateLevelId = ProgressionChanges.FinishedLevelId;
            } 
            else 
            {
                this.updateParams.islandUpdateLevelId = ProgressionChanges.FoundBottleId;
            }

            // For the end level the line starts at the second-last main-line level instead of the
            // affected island; toId stays -1 when no main level was unlocked.
            this.updateParams.mainLevelLineId = new LineId
            {
                fromId = newEndLevel ? graph.SecondLastMainLineLevel : this.updateParams.islandUpdateLevelId,
                toId = unlockedMainLev1
            };

            // The secret line runs from the same affected island to the new secret level, or to -1
            // when none was unlocked.
            this.updateParams.secretLevelLineId = new LineId
            { 
                fromId = this.updateParams.islandUpdateLevelId, 
                toId = unlockedSecLev
            };

            // Prepare movements
            if ( isShipMissing)
            {                
                // No ship yet: it starts at the first main-line level and the view scrolls there.
                // On the first update with a saved ship the view scrolls to it; later updates only
                // record its position.
                this.updateParams.fromShipLevelId = levelService.LevelGraph.FirstMainLineLevel;
                this.updateParams.scrollLevelId = this.updateParams.fromShipLevelId;
            }
            else if ( this.firstContentUpdate)
            {
                this.updateParams.fromShipLevelId = this.persistenceService.Savegame.shipLevelId;
                this.updateParams.scrollLevelId = this.persistenceService.Savegame.shipLevelId;
            }
            else
            {
                this.updateParams.fromShipLevelId = this.persistenceService.Savegame.shipLevelId;
            }

            // A new main level wins over a secret one while more than one main-line level is
            // unfinished, and always for the end level. Example: finishing level 4 unlocks main 5
            // and secret 12 with several main levels left: scroll and ship go to 5, the cloud
            // clears on 12. With at most one left, only the secret branch runs and the ship moves
            // to 12.
            if ( ( hasMainLineLev && newMainLevel) || newEndLevel)
            {
                this.updateParams.scrollLevelId = unlockedMainLev1;
                this.updateParams.toShipLevelId = unlockedMainLev1;
            }
            else if ( newSecLevel)
            {
                this.updateParams.scrollLevelId = unlockedSecLev;
                if ( !hasMainLineLev)
                {
                    this.updateParams.toShipLevelId = unlockedSecLev;
                }
            }            

            if ( this.updateParams.toShipLevelId != invalidId)
            {
                // Stored during preparation, before the coroutine animates the move, so a savegame
                // written right after already holds the target.
                this.persistenceService.Savegame.shipLevelId = this.updateParams.toShipLevelId;
            }
            
            // Prepare grows
            if ( newSecLevel)  
            {
                // At most one cloud clears per update: the new secret level if there is one, else
                // the end level.
                this.updateParams.cloudLevelId = unlockedSecLev;
            }
            else if ( newEndLevel)
            {
                this.updateParams.cloudLevelId = unlockedMainLev1;
            }

            // Mark as prepared
            this.contentUpdatePrepared = true;             
        }

        private bool ScrollToLevelId( int levelId)
        {
            // Display position can be expressed in two modes
            // 1) Island anchor
            // 2) Island center

            // The first gives us directly usable input coordinates, the second 
            // allows us the measure the distance from the ends - and thus we 
            // can normalize to the range [0,1]

            LevelNode node = this.levelService.LevelGraph.GetNode( levelId);
            // Returns false without touching the scroll position when the graph has no node for
            // the id.
            if ( node == null)
            {
                return false;
            }

            Vector2 viewportHalfSize = this.viewportTrans.rect.size / 2.0f;
            // Offsetting the island centre by half the viewport makes the island land mid-view.
            // Example: content height 2000, viewport 500, centre y 1000 gives (1000 - 250) / (2000
            // - 500) = 0.5.
            Vector2 contentCoordinates = node.ObjectCenter - viewportHalfSize;
            
            Vector2 distanceToFarEnd = this.contentTrans.rect.size - this.viewportTrans.rect.size;

            // Calculate scroll position            
            Vector2 normContentCoords = new Vector2( contentCoordinates.x / distanceToFarEnd.x, contentCoordinates.y / distanceToFarEnd.y);

            // X
            // We would have to do 0.5 - (1.0f - viewSize)/2.0f), which boils down to the following:
            normContentCoords = new Vector2( 0.5f, Mathf.Clamp( normContentCoords.y, 0.0f, 1.0f));
            // Only the vertical position follows the island, clamped to [0,1] so islands near the
            // content ends scroll as far as they can; horizontal stays centred at 0.5.
            scrollRect.normalizedPosition = normContentCoords;
            // Culling is refreshed directly here so lines for the newly visible islands exist
            // before any line animation looks them up.
            ScrollingContentUpdate();
            return true;
        }

        private IEnumerator ContentUpdateCoroutine()
        {                            
            OogatronPlayer audioPlayer = this.audioService.Player;

            int invalidId = -1;

            this.contentUpdateRunning = true;           

            // Input stays blocked until the end of the sequence or StopContentUpdate; each path
            // decrements the counter once.
            this.uiService.IncreaseInputBlockerCounter(); 

            // Show ship at last known position
            if ( updateParams.fromShipLevelId != invalidId)
            {
                // The ship is first shown where it was before this update; the move to
                // toShipLevelId comes last.
                islandVisualizer.UpdateShip( updateParams.fromShipLevelId);
            }

            // Scroll to current position
            if ( updateParams.scrollLevelId != invalidId)
            {
                ScrollToLevelId( updateParams.scrollLevelId);
            }

            // Start 'island pop' animation for affected island
            if ( updateParams.islandUpdateLevelId != invalidId)
            {
                // The island update starts without a wait; the lead-in step below runs only if at
                // least one later animated step follows.
                islandVisualizer.UpdateIsland( updateParams.islandUpdateLevelId);    
            }           

            if ( updateParams.cloudLevelId != invalidId || updateParams.mainLevelLineId.IsValid || updateParams.secretLevelLineId.IsValid || updateParams.toShipLevelId != invalidId)
            {
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeAnimation, audioPlayer);
            }

            // Start 'cloud disappear' animation
            if ( updateParams.cloudLevelId != invalidId )            
            {                
                // Two separately configured PlaySoundAndDelay steps run before the cloud animation
                // starts.
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeCloud, audioPlayer);
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeCloud2, audioPlayer);
                IslandVisuals islandVisuals = islandVisualizer.GetIslandVisuals( updateParams.cloudLevelId);
                // The visuals are switched back to Normal after the wait, so the cloud mode lasts
                // only for its animation.
                islandVisuals.SetMode( IslandVisuals.Mode.CloudDisappears);
                
                // Wait for end of animation
                if ( this.cloudDisappearAnimationLengthOverwrite == 0.0f)
                {               
                    while ( islandVisuals.IsAnimating)
                    {
                        yield return new WaitForSeconds( this.animationCheckInterval);
                    }
                }
                else
                {
                    yield return new WaitForSeconds( this.cloudDisappearAnimationLengthOverwrite);
                }

                // Reset state
                islandVisuals.SetMode( IslandVisuals.Mode.Normal);

                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayAfterCloud, audioPlayer);

            }                        

            // Start 'line appear' animation for secret line
            if ( updateParams.secretLevelLineId.IsValid)
            {
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeSecretLine, audioPlayer);

                // The secret line is animated before the main line; GetLine looks the line up in
                // the plotter's pool.
                PlotterLine line = plotter.GetLine( updateParams.secretLevelLineId);
                IEnumerator lineCoroutine = plotter.AnimateLineVisibility( line, audioPlayer);
                // The nested enumerator is stepped by hand and each value it yields is passed on,
                // so its delays run inside this coroutine.
                while ( lineCoroutine.MoveNext())
                {
                    yield return lineCoroutine.Current;
                }

                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayAfterSecretLine, audioPlayer);
            }

            // Start 'line appear' animation for main line
            if ( updateParams.mainLevelLineId.IsValid)
            {
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeMainLine, audioPlayer);

                PlotterLine line = plotter.GetLine( updateParams.mainLevelLineId);
                IEnumerator lineCoroutine = plotter.AnimateLineVisibility( line, audioPlayer);
                while ( lineCoroutine.MoveNext())
                {
                    yield return lineCoroutine.Current;
                }

                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayAfterMainLine, audioPlayer);
            }                  

            // Update ship to target level
            if ( updateParams.toShipLevelId != invalidId)
            {
                // The ship plays its disappear trigger, is moved while hidden, then plays appear;
                // each wait uses its overwrite length or polls Ship.IsAnimating.
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayBeforeShipAppears, audioPlayer);
                // Invoke disappear
                islandVisualizer.Ship.SetMode( Ship.Mode.Invisible);                

                // Wait for end of animation
                if ( this.shipDisappearAnimationLengthOverwrite == 0.0f)
                {               
                    while ( islandVisualizer.Ship.IsAnimating)
                    {
                        yield return new WaitForSeconds( this.animationCheckInterval);
                    }
                }
                else
                {
                    yield return new WaitForSeconds( this.shipDisappearAnimationLengthOverwrite);
                }            

                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayAfterShipDisappears, audioPlayer);

                // Move to new position                
                islandVisualizer.UpdateShip( updateParams.toShipLevelId);
                    
                // Invoke appear
                islandVisualizer.Ship.SetMode( Ship.Mode.Visible);     

                // Wait for end of animation
                if ( this.shipAppearAnimationLengthOverwrite == 0.0f)
                {               
                    while ( islandVisualizer.Ship.IsAnimating)
                    {
                        yield return new WaitForSeconds( this.animationCheckInterval);
                    }
                }
                else
                {
                    yield return new WaitForSeconds( this.shipAppearAnimationLengthOverwrite);
                }               

                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.DelayAfterShipAppears, audioPlayer);
            }

            // Flags and ProgressionChanges are cleared only after the last step, so triggers
            // during the sequence are ignored and the next preparation starts fresh.
            this.firstContentUpdate = false;
            this.contentUpdateRunning = false;
            this.contentUpdatePrepared = false;           

            this.uiService.DecreaseInputBlockerCounter();

            ProgressionChanges.Reset();
        }

        // ======================================= Private helpers //
        // Private helpers ======================================= //
    }    
}
