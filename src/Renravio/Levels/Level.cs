/*
 * Registers a level scene object with the LevelService and places and scales it from the shared
 * config. Awake finds the direct child named by the service's island container name, forces z
 * scale and z position on that container, each island and each island's parent, and sorts the
 * islands with islandComparer. CheckIfPosOnIsland relies on that sorted array for its binary
 * search. The class also answers which drawing tools the level allows and holds the treasure,
 * instruction, item and help screen settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.Levels
{
    public class Level : MonoBehaviour
    {
        [SerializeField]
        protected Landmark treasure;
        [SerializeField]
        protected LevelInstruction instruction;
        [SerializeField]
        private Item itemInTreasure;
        [SerializeField]
		public LevelDrawings drawings;

        /// <summary>
        /// Selects how IsToolAllowed reads toolList: ignore it, allow only its entries, or allow
        /// everything except its entries.
        /// </summary>
        public enum AllowedTools
        {
            All,
            OnlyListed,
            AllExceptListed,
        }
        [SerializeField]
        public AllowedTools allowedTools;
        [SerializeField]
		public DrawingTools[] toolList;

		[SerializeField]
		public ForcedActions forcedActions = new ForcedActions();

		[SerializeField]
		public int suspendHelpScreenUntilForcedAction = -1;

		[SerializeField]
		public LevelDrawings helpScreenDrawings;

		[SerializeField]
		public bool disableHelpScreen;

		List<Landmark> landmarks;
		LevelService levelService;
        /// <summary>
        /// Starts empty so the forcing loop and CheckIfPosOnIsland still run when no island
        /// container exists.
        /// </summary>
        SpriteRenderer[] islands = new SpriteRenderer[0];
        ComponentObjectComparer<SpriteRenderer> islandComparer;

        public LevelInstruction Instruction
        {
            get
            {
                return instruction;
            }
        }

        public Landmark Treasure
        {
            get
            {
                return treasure;
            }
        }
		public bool TreasureFound
		{
			get;
			set;
		}

        public Item ItemInTreasure
        {
            get
            {
                return itemInTreasure;
            }
        }

		/// <summary>
		/// Example: with OnlyListed and toolList holding a single tool, only that tool returns
		/// true. All falls through to the default and allows any tool.
		/// </summary>
		public bool IsToolAllowed(DrawingTools tool)
		{
			switch (allowedTools)
			{
				case AllowedTools.AllExceptListed:
					for (int i = 0; i < toolList.Length; ++i)
					{
						if (toolList[i] == tool)
							return false;
					}
					return true;
				case AllowedTools.OnlyListed:
					for (int i = 0; i < toolList.Length; ++i)
					{
						if (toolList[i] == tool)
							return true;
					}
					return false;
				default:
					return true;
			}
		}

        protected virtual void Awake()
        {
            // UpdateTransform reads levelService, so the service is fetched and the level
            // registered before the transform is set.
            levelService = ServiceLocator.Instance.GetService<LevelService>();
            levelService.RegisterLevel(this);

            UpdateTransform();

            Transform parent = transform;
            Transform islandParent = null;
            // Only direct children are searched, and the first one with a matching name is used.
            for ( Int32 i = 0; i < parent.childCount; i++ )
            {
                Transform child = parent.GetChild(i);
                if ( child.name == levelService.LevelIslandContainerName )
                {
                    islandParent = child;
                    break;
                }
            }

            if ( islandParent != null )
            {
                ForceZPosAndScaling(islandParent.transform, 1, levelService.LevelIslandForcedZ);

                islands = islandParent.GetComponentsInChildren<SpriteRenderer>();
                // The order set here is the one Array.BinarySearch in CheckIfPosOnIsland expects.
                Array.Sort(islands, islandComparer);
            }

            // Each island and its direct parent both get z scale 1 and the configured island z.
            for ( Int32 i = 0; i < islands.Length; i++ )
            {
                SpriteRenderer islandRend = islands[i];
                ForceZPosAndScaling(islandRend.transform.parent, 1, levelService.LevelIslandForcedZ);
                ForceZPosAndScaling(islandRend.transform, 1, levelService.LevelIslandForcedZ);
            }
        }

        /// <summary>
        /// Collects only active child landmarks into the landmarks list.
        /// </summary>
        protected virtual void Start()
        {
            landmarks = new List<Landmark>();
            GetComponentsInChildren<Landmark>(landmarks);
        }

        /// <summary>
        /// Changes only the z of local scale and of world position; x and y stay as they were.
        /// </summary>
        void ForceZPosAndScaling(Transform trans, Single scaling, Single pos)
        {
            Vector3 scale = trans.localScale;
            scale.z = scaling;
            trans.localScale = scale;

            Vector3 position = trans.position;
            position.z = pos;
            trans.position = position;
        }

        public void UpdateTransform()
        {
            transform.position = levelService.Config.Position;
            transform.localScale = levelService.Config.Scale;
        }

        /// <summary>
        /// Checks every 2D collider at the point. A hit counts only if its object has a
        /// SpriteRenderer that is found in the sorted islands array, so other colliders at the same
        /// spot are skipped.
        /// </summary>
        public bool CheckIfPosOnIsland(Vector2 worldPos)
        {
            Debug.LogFormat("ISLAND RAYCAST: BEGIN");

            Collider2D[] hits = Physics2D.OverlapPointAll(worldPos);
            for ( Int32 i = 0; i < hits.Length; i++ )
            {
                GameObject go = hits[i].gameObject;
                SpriteRenderer islandRend = go.GetComponent<SpriteRenderer>();

                if ( !islandRend )
                    continue;

                Int32 idx = Array.BinarySearch(islands, islandRend, islandComparer);
                if ( idx < 0 )
                    continue;

                Debug.LogFormat("ISLAND RAYCAST: SUCCESS! ", go, go);
                return true;
            }

            Debug.LogFormat("ISLAND RAYCAST: FAILED");
            return false;
        }
    }
}
