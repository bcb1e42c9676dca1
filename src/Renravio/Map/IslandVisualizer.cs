/*
 * Shows pooled island visuals for the LevelData objects under this transform and moves the ship
 * marker on the level map. Init gathers those LevelData objects into a dictionary by level id,
 * reads LevelService and builds a pool whose factory creates, attaches and detaches prefab
 * instances, so Init must run before any other method. Culling callbacks then add a visual when a
 * level's rect appears and remove it when the rect disappears. UpdateIsland turns the level's
 * progression in LevelService.LevelGraph into an IslandVisuals mode and an optional debug label.
 */
using System;
using GarsaZo.ServiceLoader;
using Renravio.Levels;
using Renravio.Services;
using UnityEngine;

namespace Renravio.Map
{
    public class IslandVisualizer : MonoBehaviour
    {
        [SerializeField]
        private GameObject islandVisualsPrefab;
        [SerializeField]
        private Ship ship;

        /// <summary>
        /// Passed to the pool as its capacity.
        /// </summary>
        [SerializeField]
        private Int32 maxIslandCount = 30;

        /// <summary>
        /// When false, UpdateIsland leaves the label text as the prefab set it.
        /// </summary>
        [SerializeField]
        private Boolean showIslandText = true;

        private LevelService levelService;

        /// <summary>
        /// Keyed by level id; it only holds entries for islands that are visible at the moment.
        /// </summary>
        private InstancePoolDict<Int32, GameObject, LevelData> islandPool;

        /// <summary>
        /// Every LevelData found under this object at Init, keyed by levelId, whether or not the
        /// island is visible.
        /// </summary>
        private System.Collections.Generic.Dictionary<Int32, LevelData> islandDict;

        public Ship Ship
        {
            get
            {
                return ship;
            }
        }

        public LevelData GetIsland( Int32 levelId )
        {
            if( islandDict.ContainsKey( levelId ) )
            {
                return islandDict[ levelId ];

            }

            return null;
        }

        /// <summary>
        /// Returns null when the level has no pooled visual, for example because its rect is
        /// culled.
        /// </summary>
        public IslandVisuals GetIslandVisuals( Int32 levelId )
        {
            if( islandPool.ContainsKey( levelId ) )
            {
                return islandPool[ levelId ].GetComponent<IslandVisuals>();

            }

            return null;
        }

        public void Init()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();

            // Without includeInactive, GetComponentsInChildren skips inactive children, and it
            // also checks this GameObject itself.
            LevelData[] data = GetComponentsInChildren<LevelData>();
            islandDict = new System.Collections.Generic.Dictionary<Int32, LevelData>( data.Length );
            for( Int32 i = 0; i < data.Length; ++i )
            {
                LevelData island = data[ i ];
                // Assigning through the indexer lets a later LevelData with the same levelId
                // replace an earlier one instead of throwing.
                islandDict[ island.levelId ] = island;
            }

            RectTransform rect = gameObject.GetComponent<RectTransform>();

            // The factory keeps a reference back to this visualizer so it can reach the prefab and
            // levelService when it creates and sets up instances.
            var factory = new IslandFactory();
            factory.parentRect = rect;
            factory.visualizer = this;
            islandPool = new InstancePoolDict<Int32, GameObject, LevelData>( factory, maxIslandCount );
        }

        /// <summary>
        /// Returns false and leaves the ship where it is when the graph has no node for the id;
        /// otherwise it places the ship at that node's ShipPivot.
        /// </summary>
        public Boolean UpdateShip( Int32 targetLevelId )
        {
            LevelGraph levelGraph = levelService.LevelGraph;

            LevelNode targetNode = levelGraph.GetNode( targetLevelId );
            if( targetNode == null )
            {
                return false;
            }

            ship.RectTransform.anchoredPosition = targetNode.ShipPivot;

            return true;
        }

        public void Clear()
        {
            islandPool.RemoveAll();
        }

        /// <summary>
        /// Nothing changes when the level has no pooled visual. Otherwise the mode comes from the
        /// graph's secret-level rule and the node's progression flags, and then the label is
        /// refreshed if showIslandText is set.
        /// </summary>
        public void UpdateIsland( Int32 levelId )
        {
            LevelNode node = levelService.LevelGraph.GetNode( levelId );

            IslandVisuals visuals = GetIslandVisuals( levelId );

            LevelGraph graph = levelService.LevelGraph;

            Boolean isSecretLevel = graph.IsSecretLevel( levelId );
            Boolean isLastMainLevel = levelId == graph.LastMainLineLevel;

            if( visuals == null )
            {
                return;
            }
            
            // Secret levels: finished shows MapPiece, still locked shows Cloud, and unlocked but
            // not finished shows Normal.
            if( isSecretLevel )
            {
                if( node.progression.levelFinished )
                {
                    visuals.SetMode( IslandVisuals.Mode.MapPiece );
                }
                else
                {
                    if( !node.progression.levelUnlocked )
                    {
                        visuals.SetMode( IslandVisuals.Mode.Cloud );
                    }
                    else
                    {
                        visuals.SetMode( IslandVisuals.Mode.Normal );
                    }
                }
            }
            else
            {
                // The last main-line level stays clouded while it is locked, and also while
                // ProgressionChanges.IsUnlockedLevelId reports it, even if its unlocked flag is
                // already set.
                Boolean isLastLevelCloudy = isLastMainLevel && ( !node.progression.levelUnlocked || ProgressionChanges.IsUnlockedLevelId( levelId ) );

                if( isLastLevelCloudy )
                {
                    visuals.SetMode( IslandVisuals.Mode.Cloud );
                }
                else if( node.progression.levelFinished && graph.IsBottleOfLevelRequired( levelId ) && !node.progression.bottleMessageFound )
                {
                    visuals.SetMode( IslandVisuals.Mode.Bottle );
                }
                else
                {
                    visuals.SetMode( IslandVisuals.Mode.Normal );
                }
            }

            if( showIslandText )
            {
                UpdateIslandText( node, visuals );
            }
        }

        /// <summary>
        /// Debug label: the first line is levelOrder; the second line is U, F and B for the set
        /// flags plus N if this is the graph's next main-line level. Example: levelOrder 4,
        /// unlocked and finished, and next gives "4\nUFN". With no flags set, only "4" is shown, so
        /// N is left out as well.
        /// </summary>
        private void UpdateIslandText( LevelNode node, IslandVisuals visuals )
        {
            String levelStr = node.levelOrder.ToString();
            String nextStr = levelService.LevelGraph.NextMainLineLevel == node.id ? "N" : String.Empty;

            if( node.progression.HasAnyProgression )
            {
                String unlockStr = node.progression.levelUnlocked ? "U" : String.Empty;
                String finishStr = node.progression.levelFinished ? "F" : String.Empty;
                String bottleStr = node.progression.bottleMessageFound ? "B" : String.Empty;
                visuals.label.text = String.Format( "{0}\n{1}{2}{3}{4}", levelStr, unlockStr, finishStr, bottleStr, nextStr );
            }
            else
            {
                visuals.label.text = levelStr;
            }
        }

        /// <summary>
        /// Culling callback: the rect id is used as the level id, and that level's visual goes back
        /// into the pool.
        /// </summary>
        public void OnRectDisappeared( RectCulling culling, Int32 rectId )
        {
            islandPool.RemoveByKey( rectId );
        }

        /// <summary>
        /// The rect id must be a levelId collected at Init, or the dictionary indexer throws. The
        /// visual is added first so that UpdateIsland can find it.
        /// </summary>
        public void OnRectAppeared( RectCulling culling, Int32 rectId )
        {
            islandPool.Add( rectId, islandDict[rectId]  );
            UpdateIsland( rectId );
        }


        /// <summary>
        /// Pool callbacks. Create makes a hidden instance under the visualizer's rect; Init moves
        /// it under the level's object, places it and shows it; Deinit moves it back and hides it
        /// for reuse.
        /// </summary>
        public struct IslandFactory : InstancePool<GameObject, LevelData>.IInstanceFactory
        {
            public RectTransform parentRect;
            public IslandVisualizer visualizer;

            public GameObject Create()
            {
                GameObject instance = GameObject.Instantiate( visualizer.islandVisualsPrefab );
                instance.transform.SetParent( parentRect, false );
                // Clears any scale carried over from the prefab, so the island draws at the
                // parent's scale.
                instance.transform.localScale = Vector3.one; 
                instance.SetActive( false );
                return instance;
            }

            public void Destroy( GameObject instance )
            {
                GameObject.Destroy( instance );
            }

            public Boolean Init( GameObject instance, LevelData data )
            {
                LevelNode node = visualizer.levelService.LevelGraph.GetNode( data.levelId );

                IslandVisuals visuals = instance.GetComponent<IslandVisuals>();

                // worldPositionStays false keeps the local values, so the zeroed anchoredPosition
                // centres the island on the LevelData object.
                visuals.transform.SetParent( data.gameObject.transform, false );
                visuals.RectTransform.anchoredPosition = Vector2.zero;
                // The bottle and map-piece overlays share the node's icon pivot; the cloud uses
                // its own pivot.
                visuals.bottleOverlay.GetComponent<RectTransform>().anchoredPosition = node.IconChildPivot;
                visuals.mapPieceOverlay.GetComponent<RectTransform>().anchoredPosition = node.IconChildPivot;
                visuals.cloudOverlay.GetComponent<RectTransform>().anchoredPosition = node.CloudChildPivot;

                instance.SetActive( true );

                return true;
            }

            public Boolean Deinit( GameObject instance )
            {
                // Reparenting back under the visualizer's rect detaches the instance from the
                // LevelData object while it waits in the pool.
                instance.transform.SetParent( parentRect, false );
                instance.SetActive( false );

                return true;
            }

        }
    }
}
