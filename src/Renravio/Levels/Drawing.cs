/*
 * A scene component where the player builds geometric shapes on the level grid, registered with a
 * LevelService from which it reads the grid config. A draw gesture runs SetStartPoint, then
 * DragEndPoint any number of times, then SetEndPoint or CancelToolAction. The shape in progress
 * lives in nextPrimitive until SetEndPoint commits it to the primitives list. The eraser follows
 * BeginErazer, DragErazer, EndErazer and removes committed shapes under the cursor. Every point is
 * snapped to the grid and stored in this object's local space. Most finished or cancelled actions
 * report back through NotifyToolActionFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GarsaZo.ServiceLoader;
using Renravio.Services;
using UnityEngine.EventSystems;

namespace Renravio.Levels
{
    public class Drawing : MonoBehaviour, IDrawing
    {
        // Prefabs
        [SerializeField] private Line linePrefab;
        [SerializeField] private Line halfLinePrefab;
        [SerializeField] private Circle circlePrefab;
        [SerializeField] private Line lineSegmentPrefab;
        [SerializeField] private Primitive pointPrefab;

        // Scene references
        [SerializeField] private Transform erazerCursor;
        [SerializeField] private BoxCollider2D inputReceiver;

        // Scene events
        [SerializeField] private UnityEvent onShapeDrawn;
        [SerializeField] private UnityEvent onShapeErased;

        // Internal
        [SerializeField] protected float erazerRadius = 0.2f;
        [SerializeField] private List<ToolButton> toolButtons = new List<ToolButton>();

        /// <summary>
        /// Committed shapes in drawing order, so Undo always removes the most recent one.
        /// </summary>
        private List<IPrimitive> primitives = new List<IPrimitive>();
        /// <summary>
        /// Shape being dragged, not yet part of primitives; null when no draw gesture is active.
        /// </summary>
        private Primitive nextPrimitive;
        private DrawingTools tool;

        private LevelService levelService;

        #region Properties interface

        public List<IPrimitive> Primitives { get { return primitives; } }
        public IPrimitive NextPrimitive { get { return nextPrimitive; } }
        public IPrimitive LastPrimitive { get { return (primitives.Count == 0) ? null : primitives[primitives.Count - 1]; } }
        public DrawingTools Tool { get { return tool; } }
        public List<ToolButton> ToolButtons { get { return toolButtons; } }

        #endregion

        #region Lifecycle

        protected void Awake()
        {
            // Requires the LevelService to be registered before this Awake runs, since its config
            // is read immediately.
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.RegisterDrawing(this);
            levelService.onLevelExit += OnLevelExit;

            var config = levelService.Config;

            // Move self to origin of level 
            transform.position = new Vector3(config.Position.x, config.Position.y, transform.position.z);

            // Resize input receiver to fit snap locations with small epsilon
            Vector2 epsilonScale = new Vector2((config.HorizontalSteps + 0.9f) / config.HorizontalSteps, (config.VerticalSteps + 0.9f) / config.VerticalSteps);
            // The box is centered on the grid rectangle, which starts at this object's origin,
            // placed at config.Position above.
            inputReceiver.offset = levelService.Config.Size * 0.5f;
            inputReceiver.size = Vector2.Scale(levelService.Config.Size, epsilonScale);

            // Scale erazer radius with level config
            erazerRadius *= levelService.Config.Scale.x;
        }

        private void OnDestroy()
        {
            levelService.onLevelExit -= OnLevelExit;
        }

        /// <summary>
        /// Leaving a level discards all shapes and any gesture state so the next level starts
        /// empty.
        /// </summary>
        private void OnLevelExit()
        {
            Clear();

            tool = DrawingTools.None;
            nextPrimitive = null;
        }

        #endregion

        #region Public methods

        public void Clear()
        {
            // Every entry is assumed to be a Primitive component so its GameObject can be
            // destroyed.
            primitives.ForEach(p => Destroy((p as Primitive).gameObject));
            primitives.Clear();
        }

        /// <summary>
        /// Resets the tool only when a shape was actually removed, but notifies the level service
        /// either way.
        /// </summary>
        public void Undo()
        {
            if (primitives.Count > 0)
            {
                Destroy((primitives[primitives.Count - 1] as MonoBehaviour).gameObject);
                primitives.RemoveAt(primitives.Count - 1);
                tool = DrawingTools.None;
            }

            levelService.NotifyToolActionFinished();
        }

        public void SetStartPoint(Vector2 coordWorld, DrawingTools tool)
        {
            Vector2 localPoint = GetLocalPoint(coordWorld);

            // The tool is stored even when it has no prefab, such as Undo, so SetEndPoint can act
            // on it later.
            this.tool = tool;
            InstantiatePrimitivePrefab(tool, localPoint);
        }

        public void DragEndPoint(Vector2 coordWorld)
        {
            if(nextPrimitive != null)
            {
                // Index 1 is the end point; index 0, set at start, stays fixed while dragging.
                nextPrimitive.SetPoint(GetLocalPoint(coordWorld), 1);
            }
        }

        public void SetEndPoint(Vector2 coordWorld)
        {
            if (nextPrimitive != null)
            {
                nextPrimitive.SetPoint(GetLocalPoint(coordWorld), 1);
                primitives.Add(nextPrimitive);
                nextPrimitive = null;
                onShapeDrawn.Invoke();
            }

            // An Undo gesture creates no shape, so undoing happens when the gesture ends.
            if (tool == DrawingTools.Undo)
            {
                Undo();
            }

            // Tell level service that tool use was successfull
            erazerCursor.gameObject.SetActive(false);
            levelService.NotifyToolActionFinished();

            // Reset tool
            tool = DrawingTools.None;
        }

        public void CancelToolAction()
        {
            if(nextPrimitive != null)
            {
                Destroy(nextPrimitive.gameObject);
            }

            nextPrimitive = null;
            levelService.NotifyToolActionFinished();

            erazerCursor.gameObject.SetActive(false);

            tool = DrawingTools.None;
        }

        /// <summary>
        /// Rebuilds a level's predefined shapes from scene objects, going through the same prefab
        /// path as player drawing and committing each shape immediately.
        /// </summary>
        public void InstantiateLevelDrawings(LevelDrawings drawings)
        {
            if(drawings == null || drawings.entries == null)
            {
                return;
            }

            for (int i = 0; i < drawings.entries.Length; i++)
            {
                var entry = drawings.entries[i];
                var tool = DrawingTools.None;
                switch (entry.type)
                {
                    case LevelDrawings.Type.Point:
                        tool = DrawingTools.Point;
                        break;

                    case LevelDrawings.Type.Circle:
                        tool = DrawingTools.Circle;
                        break;

                    case LevelDrawings.Type.Line:
                        tool = DrawingTools.Line;
                        break;

                    case LevelDrawings.Type.HalfLine:
                        tool = DrawingTools.HalfLine;
                        break;

                    case LevelDrawings.Type.LineSegment:
                        tool = DrawingTools.LineSegment;
                        break;
                }

                var fromPoint = entry.fromPoint;
                var toPoint = entry.toPoint;

                // Make sure we don't get a null reference
                if (fromPoint == null)
                {
                    fromPoint = toPoint;
                }

                if (toPoint == null)
                {
                    toPoint = fromPoint;
                }

                if (toPoint == null)
                {
                    // We have no null references, but two null objects
                    continue;
                }

                Vector2 fromPos = GetLocalPoint(fromPoint.transform.position);
                Vector2 toPos = GetLocalPoint(toPoint.transform.position);

                InstantiatePrimitivePrefab(tool, fromPos);
                nextPrimitive.SetPoint(toPos, 1);
                primitives.Add(nextPrimitive);
                nextPrimitive = null;
            }

            // Only reports to the level service when at least one entry was processed.
            if(drawings.entries.Length > 0)
            {
                erazerCursor.gameObject.SetActive(false);
                levelService.NotifyToolActionFinished();
            }
        }

        public void ShowErazer(bool state)
        {
            erazerCursor.gameObject.SetActive(state);
        }

        public void BeginErazer()
        {
            tool = DrawingTools.Erazer;
        }

        public void DragErazer(Vector2 coordWorld)
        {
            erazerCursor.position = new Vector3(coordWorld.x, coordWorld.y, erazerCursor.position.z);

            // Primitives are collected first and removed in a second loop. This finds only
            // colliders whose own GameObject carries the Primitive component.
            var results = Physics2D.OverlapCircleAll(coordWorld, erazerRadius);
            var foundPrimitives = new List<Primitive>();

            foreach (var result in results)
            {
                var prim = result.GetComponent<Primitive>();
                if (prim != null)
                {
                    foundPrimitives.Add(prim);
                }
            }

            foreach (var prim in foundPrimitives)
            {
                // The level service is asked separately for each primitive; a refused one stays in
                // place and the loop moves on.
                if (!levelService.TryForcedAction(ForcedActions.Action.UseErazer, 0f))
                {
                    continue;
                }

                primitives.Remove(prim);
                Destroy(prim.gameObject);
                onShapeErased.Invoke();
            }
        }

        public void EndErazer()
        {
            ShowErazer(false);
            levelService.NotifyToolActionFinished();
            tool = DrawingTools.None;
        }

        #endregion

        #region Inner workings

        public virtual Vector2 GetLocalPoint(Vector2 coordWorld)
        {
            // Snaps in world space first, then converts into this object's local space, where all
            // primitive points are stored.
            return transform.InverseTransformPoint(levelService.SnapToGrid(coordWorld));
        }

        /// <summary>
        /// Returns null and leaves nextPrimitive untouched for tools without a prefab, such as
        /// None, Undo or Erazer.
        /// </summary>
        protected virtual IPrimitive InstantiatePrimitivePrefab(DrawingTools tool, Vector2 point)
        {
            Primitive prefab = null;
            switch (tool)
            {
                case DrawingTools.LineSegment:
                    prefab = lineSegmentPrefab;
                    break;
                case DrawingTools.Line:
                    prefab = linePrefab;
                    break;
                case DrawingTools.HalfLine:
                    prefab = halfLinePrefab;
                    break;
                case DrawingTools.Circle:
                    prefab = circlePrefab;
                    break;
                case DrawingTools.Point:
                    prefab = pointPrefab;
                    break;
            }

            if (prefab != null)
            {
                nextPrimitive = Instantiate(prefab, transform);
                // The primitive sits at this object's origin, so its points are interpreted in the
                // same local space that GetLocalPoint produces.
                nextPrimitive.transform.localPosition = Vector3.zero;

                // Both ends start at the same point, giving a zero-size shape until the end point
                // is dragged.
                nextPrimitive.SetPoint(point, 0);
                nextPrimitive.SetPoint(point, 1);

                return nextPrimitive;
            }

            return null;
        }

        #endregion
    }
}
