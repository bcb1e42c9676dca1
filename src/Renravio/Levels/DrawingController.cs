/*
 * Turns pointer events on the level's drawing area into drawing actions. A press shows a
 * grid-snapped cross, and its release opens a tool menu there. A press on a menu button starts
 * that tool in the Drawing component, and dragging then releasing ends it; the eraser instead
 * follows the raw pointer. Each menu toggle, tool start and tool end is first offered to
 * LevelService as a forced action and only happens if it is accepted. UpdatePointerPos supplies
 * the positions every handler reads, and pointerUpCooldown carries a press's outcome over to its
 * release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using Renravio.Levels;
using Renravio.Config;

namespace Renravio.Levels
{
    /// <summary>
    /// Needs a Drawing on the same GameObject and UIService and LevelService registered before
    /// Awake. Its pointer handlers are plain public methods taking BaseEventData, which fits
    /// EventTrigger entries rather than handler interfaces.
    /// </summary>
    public class DrawingController : MonoBehaviour
    {
        /// <summary>
        /// Moving lets snapped pointer updates through; Blocking holds them after the pointer
        /// paused.
        /// </summary>
        public enum DragDelayMode
        {
            Moving,
            Blocking
        }

        /// <summary>
        /// Tells UpdatePointerPos which handler called it; only Down is treated specially, because
        /// it restarts the pause timer.
        /// </summary>
        public enum PointerPosUpdate
        {
            Down,
            Drag,
            Up
        }

        // Scene references
        [SerializeField] private GameObject menuObject;
        [SerializeField] private GameObject crossObject;

        /// <summary>
        /// Seconds of unscaled time before a delayed magnifier show or hide takes effect.
        /// </summary>
        [SerializeField] private float showMagnifierDelayTime;
        [SerializeField] private float hideMagnifierDelayTime;
        /// <summary>
        /// Supplies the clamp rectangle (Position, Width, Height) for the pointer and SnapDistance
        /// for drag snapping.
        /// </summary>
        [SerializeField] private GlobalLevelConfig config;

        /// <summary>
        /// Drag snapping thresholds as fractions of SnapDistance. The pointer must get this far
        /// past the grid line behind it before it snaps ahead, from Min at rest up to Max at full
        /// speed.
        /// </summary>
        [SerializeField] private float gridSnapThresholdMin;
        [SerializeField] private float gridSnapThresholdMax;
        /// <summary>
        /// Per-axis drag delta at which the threshold reaches gridSnapThresholdMax.
        /// </summary>
        [SerializeField] private float gridSnapMaxDelta;

        /// <summary>
        /// A gap of at least timeUntilDragDelay between pointer updates switches to Blocking, which
        /// lasts until dragDelayTime after that update.
        /// </summary>
        [SerializeField] private float timeUntilDragDelay;
        [SerializeField] private float dragDelayTime;

        // Scene events
        [SerializeField] private UnityEvent onToolMenuOpened;
        [SerializeField] private UnityEvent onDiggingToolUsed;
        [SerializeField] private UnityEvent onPointToolUsed;
        [SerializeField] private UnityEvent onErazerToolUsed;
        [SerializeField] private UnityEvent onAnyOtherToolUsed;
        [SerializeField] private UnityEvent onAnyDraggableToolFinished;
        [SerializeField] private UnityEvent onToolEnded;

        // Internal
        private UIService uiService;
        private LevelService levelService;

        private Drawing drawing;

        private Transform menuTransform;
        private Transform crossTransform;

        /// <summary>
        /// Set only by RaycastFromEventData and read right after a successful raycast.
        /// </summary>
        private ToolButton lastFoundToolButton;

        /// <summary>
        /// Grid point where the menu was last placed. Tools start there and click tools end there,
        /// and menu forced actions and digging notifications use it.
        /// </summary>
        private Vector2 lastMenuPos = Vector2.zero;
        private Vector2 lastCrossPos = Vector2.zero;
        /// <summary>
        /// Snapped pointer position; it changes only inside the draw area and outside Blocking.
        /// </summary>
        private Vector2 lastPointerPos = Vector2.zero;
        /// <summary>
        /// Pointer world position clamped to the level rectangle but not snapped; it drives the
        /// magnifier and the eraser.
        /// </summary>
        private Vector2 lastRawPointerPos = Vector2.zero;
        /// <summary>
        /// Last drag direction per axis, reused when an axis does not move in an event.
        /// </summary>
        private Vector2 lastDeltaSign = Vector2.zero;

        /// <summary>
        /// Set by a press that already acted on the menu, so the matching release skips its usual
        /// action; cleared on that release.
        /// </summary>
        private bool pointerUpCooldown = false;
        /// <summary>
        /// While this is false, UpdatePointerPos leaves every stored position unchanged.
        /// </summary>
        private bool pointerInDrawArea = false;

        /// <summary>
        /// Kept so that a newer magnifier request can cancel the pending one.
        /// </summary>
        private Coroutine delayedMagnifierCoroutine;

        /// <summary>
        /// Time.time of the last update counted by the pause detection.
        /// </summary>
        private float lastDragTime = 0.0f;
        private DragDelayMode dragDelayMode = DragDelayMode.Moving;

        #region Properties interface

        public DrawingTools Tool { get { return drawing.Tool; } }

        public bool IsMenuVisible { get { return menuObject.activeInHierarchy; } }
        public bool IsCrossVisible { get { return crossObject.activeInHierarchy; } }

        #endregion

        #region Lifecyle

        /// <summary>
        /// The services are fetched once here and reused by every handler, so they must already be
        /// registered.
        /// </summary>
        private void Awake()
        {
            // Find services
            uiService = ServiceLocator.Instance.GetService<UIService>();
            levelService = ServiceLocator.Instance.GetService<LevelService>();

            drawing = GetComponent<Drawing>();

            menuTransform = menuObject.transform;
            crossTransform = crossObject.transform;

            uiService.RegisterDrawingController(this);
            // Unsubscribed in OnDestroy so the service stops calling this controller once it is
            // destroyed.
            levelService.onLevelExit += OnLevelExit;
        }

        private void OnDestroy()
        {
            levelService.onLevelExit -= OnLevelExit;
        }

        /// <summary>
        /// Hides the cross and menu and clears press and pause state; positions and the last tool
        /// button are kept.
        /// </summary>
        private void OnLevelExit()
        {
            ShowCross(false);
            ShowMenu(false);
            pointerUpCooldown = false;
            pointerInDrawArea = false;
            lastDragTime = 0.0f;
            dragDelayMode = DragDelayMode.Moving;
        }

        #endregion

        #region Unity Event system callbacks

        /// <summary>
        /// Enter and exit only toggle pointerInDrawArea.
        /// </summary>
        public void OnPointerEnter(BaseEventData data)
        {
            pointerInDrawArea = true;
        }

        public void OnPointerExit(BaseEventData data)
        {
            pointerInDrawArea = false;
        }

        public void OnPointerDown(BaseEventData data)
        {
            // Runs first so every branch below uses this press's positions.
            UpdatePointerPos(data, PointerPosUpdate.Down);

            uiService.PositionMagnifier(lastRawPointerPos);
            ShowMagnifier(state: true, delayed: true);

            if(Tool == DrawingTools.Erazer)
            {
                // Show big erazer cursor below finger while dragging
                drawing.ShowErazer(true);
                drawing.DragErazer(lastRawPointerPos);
            }

            else if (IsMenuVisible)
            {
                // A hit on a ToolButton acts on that button; a press elsewhere while the menu is
                // open tries to close it.
                if (RaycastFromEventData(data))
                {
                    if (lastFoundToolButton.tool == DrawingTools.CloseMenu)
                    {
                        TryShowMenu(false);
                        pointerUpCooldown = true;
                    }

                    else if (TryBeginTool(lastFoundToolButton.tool))
                    {
                        ShowMenu(false);
                        // Drag tools begin stretching from the press point at once; click tools
                        // start and end within this same press.
                        if (ForcedActions.IsDragAction(lastFoundToolButton.tool))
                        {
                            drawing.DragEndPoint(lastPointerPos);
                        }

                        else
                        {
                            TryEndTool();
                            pointerUpCooldown = true;
                        }
                    }

                    else
                    {
                        // Prevent ShowCross()/ShowMenu() after pointer was up
                        // Press next tool button before the current tool was finished
                        pointerUpCooldown = true;
                    }
                }
                else if(TryShowMenu(false))
                {
                    // The menu closed from a press outside it, so the cross appears here as for a
                    // press with no menu.
                    PositionCross(lastPointerPos);
                    ShowCross(true);
                }
                // Prevent ShowCross()/ShowMenu() after pointer was up
                // If menu visible but clicked outside of it -> we want neither the cross nor the menu to show
                else
                {
                    pointerUpCooldown = true;
                }
            }
            else
            {
                // With no menu open, the cross starts at the snapped press point and the release
                // opens the menu there.
                PositionCross(lastPointerPos);
                ShowCross(true);
            }
        }

        /// <summary>
        /// Unlike a press, a drag shows the magnifier at once, cancelling any pending delayed
        /// change.
        /// </summary>
        public void OnDrag(BaseEventData data)
        {
            UpdatePointerPos(data, PointerPosUpdate.Drag);

            uiService.PositionMagnifier(lastRawPointerPos);
            ShowMagnifier(state: true);

            // After a cooldown press, dragging inside the area brings the cross back, so the
            // release reopens the menu at the new point.
            if (pointerUpCooldown && !IsMenuVisible && pointerInDrawArea)
            {
                PositionCross(lastPointerPos);
                ShowCross(true);
            }

            else if (Tool == DrawingTools.None)
            {
                // With no tool active, the cross follows the snapped pointer.
                PositionCross(lastPointerPos);
            }

            else if (Tool == DrawingTools.Erazer)
            {
                drawing.DragErazer(lastRawPointerPos);
            }

            else
            {
                // Drag tools move their end point to the hysteresis-snapped pointer.
                drawing.DragEndPoint(lastPointerPos);
            }
        }

        /// <summary>
        /// Release handling; exactly one branch runs, then the magnifier is hidden after a delay.
        /// </summary>
        public void OnPointerUp(BaseEventData data)
        {
            UpdatePointerPos(data, PointerPosUpdate.Up);

            // Click directly after finishing a tool action -> show cross at position
            if (pointerUpCooldown)
            {
                pointerUpCooldown = false;

                // On cross already visible (aka during PointerDown), show menu in addition and ignore draw area limitation for menu 
                if (IsCrossVisible)
                {
                    // PositionMenu must come before TryShowMenu, which reads lastMenuPos.
                    PositionMenu(lastPointerPos);
                    TryShowMenu(true);
                }

                ShowCross(false);
            }

            // While cross with no tool selected -> show menu
            else if (Tool == DrawingTools.None)
            {
                ShowCross(false);

                PositionMenu(lastPointerPos);
                // Item pickup is tried only on this path; a picked item keeps the menu from
                // opening.
                TryShowMenu(true, allowItemPickup: true);
            }

            // Erazer button pressed, stop erazing
            else if (Tool == DrawingTools.Erazer)
            {
                drawing.ShowErazer(false);

                // No shapes currently on level -> deactivate erazer
                if (drawing.Primitives.Count == 0)
                {
                    // Called only when the level has no shapes left.
                    uiService.ToggleErazerButtonState();
                }
            }

            // Trying to end a tool and failing results in a new menu
            else if (!TryEndTool())
            {
                // Opens the menu directly, without the ToggleMenuOn check that TryShowMenu makes.
                ShowMenu(true);
            }

            ShowMagnifier(state: false, delayed: true);
        }

        #endregion

        #region Inputs

        private void ShowCross(bool state)
        {
            crossObject.gameObject.SetActive(state);
        }

        private void PositionCross(Vector2 pos)
        {
            // Keeps the cross's z so that only x and y move.
            lastCrossPos = levelService.SnapToGrid(pos);
            crossTransform.position = new Vector3(lastCrossPos.x, lastCrossPos.y, crossTransform.position.z);
        }

        private void ShowMenu(bool state)
        {
            menuObject.gameObject.SetActive(state);
            uiService.NotifyToolMenuVisibilityChange(state);
        }

        private void PositionMenu(Vector2 pos)
        {
            lastMenuPos = levelService.SnapToGrid(pos);
            menuTransform.position = new Vector3(lastMenuPos.x, lastMenuPos.y, menuTransform.position.z);
        }

        /// <summary>
        /// Each call first cancels any pending delayed change, so only the newest request applies.
        /// For example, a press queues a show after showMagnifierDelayTime; a release before then
        /// replaces it with a delayed hide, so a short tap never shows a hidden magnifier.
        /// </summary>
        private void ShowMagnifier(bool state, bool delayed = false)
        {
            if (delayedMagnifierCoroutine != null)
            {
                StopCoroutine(delayedMagnifierCoroutine);
            }
            delayedMagnifierCoroutine = null;

            if (state)
            {
                if (delayed)
                {
                    delayedMagnifierCoroutine = StartCoroutine(ShowDelayedMagnifierCoroutine());
                }
                else
                {
                    uiService.ShowMagnifier(true);
                }
            }

            else
            {
                if (delayed)
                {
                    delayedMagnifierCoroutine = StartCoroutine(HideDelayedMagnifierCoroutine());
                }
                else
                {
                    uiService.ShowMagnifier(false);
                }
            }
        }

        private IEnumerator ShowDelayedMagnifierCoroutine()
        {
            // A realtime wait, unaffected by Time.timeScale, unlike the Time.time pause detection.
            yield return new WaitForSecondsRealtime(showMagnifierDelayTime);
            uiService.ShowMagnifier(true);
        }

        private IEnumerator HideDelayedMagnifierCoroutine()
        {
            yield return new WaitForSecondsRealtime(hideMagnifierDelayTime);
            uiService.ShowMagnifier(false);
        }

        /// <summary>
        /// Raycasts all event system raycasters at the press and returns whether any hit carries a
        /// ToolButton. When several do, the last one in the result list is kept.
        /// </summary>
        private bool RaycastFromEventData(BaseEventData data)
        {
            PointerEventData ped = data as PointerEventData;
            var results = new List<RaycastResult>();
            bool found = false;
            
            EventSystem.current.RaycastAll(ped, results);
            for (int i = 0; i < results.Count; i++)
            {
                var obj = results[i].gameObject;
                var comp = obj.GetComponent<ToolButton>();

                if (comp != null)
                {
                    lastFoundToolButton = comp;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Outside the draw area nothing changes. The raw hit is clamped to the level rectangle,
        /// then a pause detector may freeze the snapped position. A non-Down update arriving at
        /// least timeUntilDragDelay after the previous one switches to Blocking and returns. The
        /// first update at least dragDelayTime after that switch resumes Moving. Example with 0.3
        /// and 0.2: updates at 1.0 and 1.5 block, 1.6 is still blocked, and 1.75 resumes.
        /// </summary>
        private void UpdatePointerPos(BaseEventData data, PointerPosUpdate update)
        {
            if (!pointerInDrawArea)
            {
                return;
            }

            PointerEventData ped = data as PointerEventData;
            lastRawPointerPos = ped.pointerCurrentRaycast.worldPosition;
            lastRawPointerPos = new Vector2(Mathf.Clamp(lastRawPointerPos.x, config.Position.x, config.Position.x + config.Width),
                                            Mathf.Clamp(lastRawPointerPos.y, config.Position.y, config.Position.y + config.Height));
            Vector2 delta = ped.delta;
            Vector2 deltaSign = new Vector2(Math.Sign(delta.x), Math.Sign(delta.y));
            float now = Time.time;
            float lastDelayDelta = now - lastDragTime;

            // Reset values when not dragging
            if (update == PointerPosUpdate.Down ||
               (dragDelayMode == DragDelayMode.Blocking && lastDelayDelta >= dragDelayTime))
            {
                lastDragTime = now;
                dragDelayMode = DragDelayMode.Moving;
            }

            // Calc length of still phase
            else if (dragDelayMode == DragDelayMode.Moving)
            {
                lastDragTime = now;
                if (lastDelayDelta >= timeUntilDragDelay)
                {
                    dragDelayMode = DragDelayMode.Blocking;
                }
            }

            if(dragDelayMode == DragDelayMode.Blocking)
            {
                return;
            }

            // Update last pointer pos to newly snapped grid when pointer actually moved
            if (!ped.dragging)
            {
                lastPointerPos = levelService.SnapToGrid(lastRawPointerPos);
                return;
            }

            // A still axis keeps its previous direction, so its snap choice does not flip between
            // floor and ceil.
            if (deltaSign.x == 0)
            {
                deltaSign.x = lastDeltaSign.x;
            }

            if (deltaSign.y == 0)
            {
                deltaSign.y = lastDeltaSign.y;
            }

            // Transform mode gives the comparison point; Ceil and Floor give the two candidates.
            Vector2 gridFree = levelService.SnapToGrid(lastRawPointerPos, GlobalLevelConfig.WorldToGridMode.Transform);
            Vector2 gridCeil = levelService.SnapToGrid(lastRawPointerPos, GlobalLevelConfig.WorldToGridMode.Ceil);
            Vector2 gridFloor = levelService.SnapToGrid(lastRawPointerPos, GlobalLevelConfig.WorldToGridMode.Floor);

            Vector2 closest, secondClosest;

            // Moving positive, the floor value is the line behind the pointer and stays chosen
            // until the threshold is passed; moving negative, the ceil value plays that role.
            if(deltaSign.x >= 0)
            {
                closest.x = gridFloor.x;
                secondClosest.x = gridCeil.x;
            }
            else
            {
                closest.x = gridCeil.x;
                secondClosest.x = gridFloor.x;
            }

            if (deltaSign.y >= 0)
            {
                closest.y = gridFloor.y;
                secondClosest.y = gridCeil.y;
            }
            else
            {
                closest.y = gridCeil.y;
                secondClosest.y = gridFloor.y;
            }

            // Per axis, the distance from the line behind, in SnapDistance units, is compared with
            // a threshold lerped by drag speed. Example: Min 0.3, Max 0.7, gridSnapMaxDelta 10,
            // SnapDistance 1, moving right with delta.x 5 gives a threshold of 0.5. With floor 2,
            // ceil 3 and a Transform value of 2.6, the distance is 0.6, so x becomes 3. With
            // delta.x 10 the threshold is 0.7 and x stays 2.
            Vector2 dist = new Vector2(Mathf.Abs(closest.x - gridFree.x), Mathf.Abs(closest.y - gridFree.y));
            float snapDist = config.SnapDistance;
            Vector2 normDist = new Vector2(dist.x / snapDist, dist.y / snapDist);
            Vector2 normDeltaLen = new Vector2(Mathf.Clamp01(Mathf.Abs(delta.x) / gridSnapMaxDelta), Mathf.Clamp01(Mathf.Abs(delta.y) / gridSnapMaxDelta));

            Vector2 minLen = new Vector2(gridSnapThresholdMin, gridSnapThresholdMin);
            Vector2 maxLen = new Vector2(gridSnapThresholdMax, gridSnapThresholdMax);

            Vector2 len = new Vector2(minLen.x + (maxLen.x - minLen.x) * normDeltaLen.x,
                                      minLen.y + (maxLen.y - minLen.y) * normDeltaLen.y);

            lastPointerPos = new Vector2(normDist.x >= len.x ? secondClosest.x : closest.x,
                                         normDist.y >= len.y ? secondClosest.y : closest.y);

            // Stored only on the dragging path.
            lastDeltaSign = deltaSign;
        }

        /// <summary>
        /// Dig and Point raise their own events and every other tool raises onAnyOtherToolUsed;
        /// TryToggleErazer raises the eraser's event instead.
        /// </summary>
        private void InvokeOnBeginTool(DrawingTools tool)
        {
            switch (tool)
            {
                case DrawingTools.Dig:
                    onDiggingToolUsed.Invoke();
                    break;

                case DrawingTools.Point:
                    onPointToolUsed.Invoke();
                    break;

                default:
                    onAnyOtherToolUsed.Invoke();
                    break;
            }
        }

        /// <summary>
        /// onToolEnded is also what TryToggleErazer raises when the eraser ends.
        /// </summary>
        private void InvokeOnEndTool(DrawingTools tool)
        {
            if(ForcedActions.IsDragAction(tool))
            {
                onAnyDraggableToolFinished.Invoke();
            }

            else
            {
                onToolEnded.Invoke();
            }
        }

        /// <summary>
        /// Returns true when an item was picked up or LevelService accepted the toggle; on false
        /// nothing changes.
        /// </summary>
        public bool TryShowMenu(bool state, bool allowItemPickup = false)
        {

            //Control picking items up from the menu check  
            if (allowItemPickup)
            {
                // Raycast from pointer position and check for item
                var results = Physics2D.OverlapPointAll(lastPointerPos);
                // Checks 2D colliders at the snapped pointer. The first with a PickupItem is
                // picked up and the method returns before the toggle, leaving the menu as it was.
                for(int i = 0; i < results.Length; i++)
                {
                    var obj = results[i].gameObject;
                    var comp = obj.GetComponent<PickupItem>();

                    if (comp)
                    {
                        // Found PickUp-Item
                        Debug.LogFormat("PICKED UP ITEM <i></i>! ", comp);
                        comp.PickMeUp();
                        return true;
                    }
                }
            }

            var action = state ? ForcedActions.Action.ToggleMenuOn : ForcedActions.Action.ToggleMenuOff;
            if (levelService.TryForcedAction(action, lastMenuPos))
            {
                ShowMenu(state);

                if (state)
                {
                    // Raised only on opening.
                    onToolMenuOpened.Invoke();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only reports whether LevelService accepted ScrollText; no state changes here.
        /// </summary>
        public bool TryScrollText(float scrollPos)
        {
            if (levelService.TryForcedAction(ForcedActions.Action.ScrollText, scrollPos))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True begins and false ends the eraser, each only after LevelService accepts the matching
        /// action.
        /// </summary>
        public bool TryToggleErazer(bool state)
        {
            if (state)
            {
                if (levelService.TryForcedAction(ForcedActions.Action.BeginErazer, 0f))
                {
                    drawing.BeginErazer();
                    onErazerToolUsed.Invoke();
                    return true;
                }
            }

            else if(levelService.TryForcedAction(ForcedActions.Action.EndErazer, 0f))
            {
                drawing.EndErazer();
                onToolEnded.Invoke();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The tool starts at lastMenuPos, where the menu was opened, not at the pointer.
        /// </summary>
        public bool TryBeginTool(DrawingTools tool)
        {
            var action = ForcedActions.DrawingToolToAction(tool);

            if (levelService.TryBeginForcedAction(action))
            {
                drawing.SetStartPoint(lastMenuPos, tool);
                InvokeOnBeginTool(tool);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks LevelService with a value that fits the tool's kind: drag tools offer
        /// drawing.NextPrimitive, click tools the menu position, and others 0. Click tools end at
        /// lastMenuPos and the rest at lastPointerPos. On failure it restarts the forced action,
        /// cancels the drawing action and returns false.
        /// </summary>
        public bool TryEndTool()
        {
            var currentTool = Tool;
            var action = ForcedActions.DrawingToolToAction(currentTool);
            bool success = false;
            var pos = lastPointerPos;

            if (ForcedActions.IsDragAction(currentTool))
            {
                success = levelService.TryForcedAction(action, drawing.NextPrimitive);
            }

            else if(ForcedActions.IsClickAction(currentTool))
            {
                pos = lastMenuPos;
                success = levelService.TryForcedAction(action, pos);
            }

            else
            {
                success = levelService.TryForcedAction(action, 0f);
            }

            if(success)
            {
                if(currentTool == DrawingTools.Dig)
                {
                    // Digging is reported at the menu position, wherever the tool ends.
                    levelService.NotifyDiggingEvent(lastMenuPos);
                }
                drawing.SetEndPoint(pos);
                InvokeOnEndTool(currentTool);
                return true;
            }

            else
            {
                levelService.RestartFailedForcedAction();
                drawing.CancelToolAction();
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Marks a UI object as a menu button; RaycastFromEventData reads its tool.
    /// </summary>
    public class ToolButton : MonoBehaviour
    {
        [SerializeField] public DrawingTools tool;
    }
}
