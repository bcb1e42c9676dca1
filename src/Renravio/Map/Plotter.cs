/*
 * Draws the dotted connection lines between level islands from pooled line and segment objects.
 * Init builds a segment pool and a line pool that shares it, and each line owns a contiguous range
 * of segment keys computed by PlotterSegmentKeyGenerator. OnRectAppeared and OnRectDisappeared
 * adjust a per-line reference count for each line of a level node, creating the line on its first
 * reference and returning it with its segments at zero. A new line gets its visibility from
 * progression, and AnimateLineVisibility reveals it segment by segment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Renravio.Levels;
using Renravio.Oogatron;



using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.Map
{
    public class Plotter : MonoBehaviour
    {
        // Configuration        
        public int MaxLineCount => maxLineCount;
        /// <summary>
        /// Sizes the line pool; the map script also passes it to rect culling.
        /// </summary>
        [SerializeField]
        int maxLineCount = 20;        
        public int MaxSegmentCount => maxSegmentCount;
        [SerializeField]
        int maxSegmentCount = 50;        
        /// <summary>
        /// Spacing between segments and also the first segment's distance from the line start, in
        /// the line's local units.
        /// </summary>
        [SerializeField]
        float segmentDistance = 30;

        [SerializeField]
        IslandVisualizer islandVisualizer;

        // Prefabs
        [SerializeField]        
        GameObject linePrefab = null;        
        [SerializeField]
        GameObject segmentPrefab = null;

        // Parents
        [SerializeField]
        RectTransform inactiveLineParent;
        [SerializeField]
        RectTransform inactiveSegmentParent;

        [SerializeField]
        RectTransform activeLineParent;
        [SerializeField]
        RectTransform activeSegmentParent;

        // Segment keys
        [SerializeField]
        PlotterSegmentKeyGenerator segmentKeyGenerator;

        // Handling of map objects
        PlotterLinePool linePool;
        PlotterSegmentPool segmentPool;

        // Level data
        private LevelGraph levelGraph;
        private LevelService levelService;

        // Cache
        private int segmentKeysPerLine;
        
        /// <summary>
        /// Must run before any other method; the map script calls it from its Awake. The segment
        /// pool is built first because the line factory receives it.
        /// </summary>
        public void Init()
        {
            this.levelService = ServiceLocator.Instance.GetService<LevelService>();
            this.levelGraph = levelService.LevelGraph;

            // Segmentpool
            this.segmentPool = new PlotterSegmentPool(
                poolSize: maxSegmentCount,
                inactiveParent: this.inactiveSegmentParent,
                prefab: this.segmentPrefab);

            // Linepool
            this.linePool = new PlotterLinePool(
                maxLineCount: maxLineCount,
                activeParent: this.activeLineParent,
                inactiveParent: this.inactiveLineParent,
                prefab: this.linePrefab,
                segmentPool: segmentPool);            
        }

        public void Clear()
        {
            linePool.RemoveAll();
        }

        public PlotterLine GetLine( LineId lineId)
        {                        
            // Returns null for a line that is not currently pooled, that is, no visible node
            // references it.
            if ( linePool.ContainsKey( lineId))
            { 
                return linePool[ lineId].GetComponent<PlotterLine>();
            }
            else
            {
                return null;
            }
        }

        void IncrementOrCreateLine( LineId lineId)
        {
            // Add to pool or increment active counter
            if ( !linePool.ContainsKey( lineId))
            {                
                // A full pool only logs and the line stays absent, with no counter to decrement
                // later.
                if ( linePool.Add( key: lineId, parameters: BuildLineParameters( lineId)) == InstancePool<GameObject, PlotterLineParameters>.InvalidIndex)
                {
                    Debug.LogErrorFormat("Running out of line instances!");
                    return;
                }
                // A fresh line starts with counter one from the factory; its initial visibility is
                // set here from progression.
                UpdateLine( lineId);
            }
            else
            {
                GameObject instance = linePool[ lineId];
                PlotterLine plotterLine = instance.GetComponent<PlotterLine>(); 
                // A second node showing the same line only adds a reference, with no rebuild.
                ++plotterLine.pointCounter;
                instance.name = BuildLineName( lineId);                    
            }
        }

        void DecrementOrDestroyLine( LineId lineId)
        {   
            // Remove from pool or decrement active counter
            if ( !linePool.ContainsKey( lineId))
            {
                // Lines that were never created, for example because the pool was full, are
                // ignored.
                return;
            }

            GameObject instance = linePool[ lineId];
            PlotterLine plotterLine = instance.GetComponent<PlotterLine>();
            --plotterLine.pointCounter;
            // At zero no visible node references the line, so it and its segments go back to their
            // pools.
            if ( plotterLine.pointCounter == 0)
            {                
                linePool.RemoveByKey( lineId);
            }
        }


        public void OnRectDisappeared( RectCulling culling, int rectId)
        {        
            // The rect id is used directly as the level id; every line listed on that node loses
            // one reference.
            LevelNode node = levelGraph.GetNode( rectId);
            foreach ( var lineId in node.LineIds)
            {
                DecrementOrDestroyLine( lineId);
            }
        } 

        public void OnRectAppeared( RectCulling culling, int rectId)
        {                        
            // Each line listed on the node gains one reference, creating it if needed.
            LevelNode node = levelGraph.GetNode( rectId);
            foreach ( var lineId in node.LineIds)
            {
                IncrementOrCreateLine( lineId);
            }
        }

        public PlotterLineParameters BuildLineParameters( LineId lineId)
        {
            LevelNode fromNode = levelGraph.GetNode( lineId.fromId);            
            LevelNode toNode = levelGraph.GetNode( lineId.toId);

            LevelData islandScript = islandVisualizer.GetIsland( lineId.toId);

            // Lines run between the nodes' line pivots, while globalLineEnd comes from the target
            // island's transform.
            Vector2 lineVector = toNode.LinePivot - fromNode.LinePivot;
            float lineLength = lineVector.magnitude;

            float segmentCountF = lineLength / segmentDistance;

            int lineBaseSegmentKey = segmentKeyGenerator.GetSegmentKey( lineId, 0);
            // The end key is the key for segment index (int)(length / segmentDistance) and is
            // exclusive. Example: length 95 and distance 30 give 3.16, so 3 segments with indices
            // 0 to 2.
            int lineEndSegmentKey = segmentKeyGenerator.GetSegmentKey( lineId, (int)segmentCountF);            
                      
            // Rotating the line's local x axis onto the line vector lets segments be placed at
            // plain x offsets.
            Quaternion rotation = Quaternion.FromToRotation( Vector2.right, lineVector);

            return new PlotterLineParameters
            {
                activeParent = this.activeLineParent,
                localLineStart = fromNode.LinePivot,
                globalLineEnd = islandScript.transform.position,
                rotation = rotation,
                segmentKeyStart = lineBaseSegmentKey,
                segmentKeyEnd = lineEndSegmentKey,
                initialOffset = segmentDistance,
                perSegmentOffset = segmentDistance
            };
        }        

        public string BuildLineName( LineId lineId)
        {
            return string.Format("{0} -> {1}", lineId.fromId.ToString(), lineId.toId.ToString());
        }

        public void SetLineVisibility( PlotterLine lineComp, float visibility)
        { 
            // Rounds to the nearest segment count. Example: 3 segments at visibility 0.5 give
            // (int)(1.5 + 0.5) = 2, so the first two are shown and the third hidden.
            int visibleEndKey = lineComp.segmentKeyStart + (int)( lineComp.SegmentCount * visibility + 0.5f);

            // Show visible section
            for ( int i = lineComp.segmentKeyStart; i < visibleEndKey; ++i)
            {
                segmentPool[ i].SetActive( true);
            }

            // Hide invisible section
            for ( int i = visibleEndKey; i < lineComp.segmentKeyEnd; ++i)
            {
                segmentPool[ i].SetActive( false);
            }
        }

        public IEnumerator AnimateLineVisibility( PlotterLine lineComp, OogatronPlayer player)
        {
            // Each step raises visibility by 1 / SegmentCount, showing one more segment. Example:
            // 3 segments give 1/3, 2/3 and 1, that is 1, 2 and 3 visible segments.
            float visibilityIncrement = 1.0f / lineComp.SegmentCount;

            float visibility = visibilityIncrement;
            int key = lineComp.segmentKeyStart;
            while ( key < lineComp.segmentKeyEnd) 
            {
                SetLineVisibility( lineComp, visibility);

                visibility += visibilityIncrement;                
                yield return AnimationConfigDatabase.PlaySoundAndDelay( AnimationConfigs.First, player);
                ++key;
            }
        }

        public float GetLineVisibility( LineId lineId)
        {
            LevelNode fromNode = levelGraph.GetNode( lineId.fromId);
            LevelNode toNode = levelGraph.GetNode( lineId.toId);           

            // Hide all lines from/to non-unlocked levels
            if ( !toNode.progression.levelUnlocked || !fromNode.progression.levelUnlocked)
            {
                return 0.0f;
            }

            // Hide all lines to a pending unlocking to initiate animated showing
            if ( ProgressionChanges.IsUnlockedLevelId( fromNode.id) || ProgressionChanges.IsUnlockedLevelId( toNode.id))
            {
                return 0.0f;
            }

            return 1.0f;
        }

        public void UpdateLine( LineId lineId)
        {
            PlotterLine plotterLine = GetLine( lineId);            

            // Calculate lineVisibility
            float lineVisibility = GetLineVisibility( lineId);                
            
            // Update plotterLine
            SetLineVisibility( plotterLine, lineVisibility);
        }
    }
}
