/*
 * Describes one level of the baked graph: its id, main line order, secret branch, links to
 * neighbouring nodes, required bottles, progression state, and map positions for the level and its
 * icon, ship, line and cloud markers. Setup copies the LevelData fields, resets progression and
 * computes pivot and center pairs with CalcPosPair. A marker that is absent takes the level's own
 * positions. LevelGraph reads the links, order and progression to drive unlocking, and LineIds
 * yields the keys of the connecting lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Renravio.Map;

namespace Renravio.Levels
{
    [Serializable]
    public class LevelNode : object
    {
        public Int32 id = LevelData.invalidId;
        /// <summary>
        /// Ids of the levels this one leads to and of the levels leading here. Linking adds an
        /// entry at both ends, so the two lists mirror each other across nodes.
        /// </summary>
        public List<Int32> nextNodes = new List<Int32>();
        public List<Int32> prevNodes = new List<Int32>();

        /// <summary>
        /// invalidId marks a secret level; any other value places the level on the main line and
        /// sorts it there.
        /// </summary>
        public Int32 levelOrder = LevelData.invalidId;
        /// <summary>
        /// Set on a main line level to name the secret level that branches off it.
        /// </summary>
        public Int32 secretLevelId = LevelData.invalidId;

        // the pivot and center are always relative to the map
        public Vector2 pivotPos;
        public Vector2 centerPos;

        // the following deltas however ARE child-relative!
        public Vector2 iconPivot;
        public Vector2 iconCenter;
        public Vector2 iconChildPivot;
        public Vector2 iconChildCenter;
        public Vector2 shipPivot;
        public Vector2 shipCenter;
        public Vector2 linePivot;
        public Vector2 lineCenter;
        public Vector2 cloudPivot;
        public Vector2 cloudCenter;
        public Vector2 cloudChildPivot;
        public Vector2 cloudChildCenter;

        public Int32[] requiredBottleIds;
        public Boolean findBottleMessageOnFinish;

        /// <summary>
        /// Reset by Setup and by LevelGraph.ResetProgression; LevelGraph reads and sets its
        /// unlocked, finished and bottle flags.
        /// </summary>
        public LevelProgression progression;

        /// <summary>
        /// Each line is keyed with the successor's id first, so a link from node 3 to node 4 yields
        /// (4, 3) from both nodes and both name the same line.
        /// </summary>
        public IEnumerable<LineId> LineIds
        {
            get
            {
                for ( Int32 i = 0; i < nextNodes.Count; i++ )
                    yield return new LineId(nextNodes[i], id);
                for ( Int32 i = 0; i < prevNodes.Count; i++ )
                    yield return new LineId(id, prevNodes[i]);
            }
        }

        public Vector2 ObjectCenter
        {
            get
            {
                return centerPos;
            }
        }

        public Vector2 ObjectPivot
        {
            get
            {
                return pivotPos;
            }
        }

        /// <summary>
        /// Pivot minus center; for example, pivot (10, 0) and center (5, 5) give (5, -5).
        /// </summary>
        public Vector2 ChildCenter
        {
            get
            {
                return ObjectPivot - ObjectCenter;
            }
        }

        public Vector2 ChildPivot
        {
            get
            {
                return Vector2.zero;
            }
        }

        public Vector2 IconCenter
        {
            get
            {
                return iconCenter;
            }
        }

        public Vector2 IconPivot
        {
            get
            {
                return iconPivot;
            }
        }

        public Vector2 IconChildCenter
        {
            get
            {
                return iconChildCenter;
            }
        }

        public Vector2 IconChildPivot
        {
            get
            {
                return iconChildPivot;
            }
        }

        public Vector2 ShipCenter
        {
            get
            {
                return shipCenter;
            }
        }

        public Vector2 ShipPivot
        {
            get
            {
                return shipPivot;
            }
        }

        public Vector2 LineCenter
        {
            get
            {
                return lineCenter;
            }
        }

        public Vector2 LinePivot
        {
            get
            {
                return linePivot;
            }
        }

        public Vector2 CloudCenter
        {
            get
            {
                return cloudCenter;
            }
        }

        public Vector2 CloudPivot
        {
            get
            {
                return cloudPivot;
            }
        }

        public Vector2 CloudChildCenter
        {
            get
            {
                return cloudChildCenter;
            }
        }

        public Vector2 CloudChildPivot
        {
            get
            {
                return cloudChildPivot;
            }
        }

        public Boolean IsMainLineLevel
        {
            get
            {
                return levelOrder != LevelData.invalidId;
            }
        }

        public Boolean IsSecretLevel
        {
            get
            {
                return levelOrder == LevelData.invalidId;
            }
        }

        /// <summary>
        /// True whenever secretLevelId is set.
        /// </summary>
        public Boolean IsBranchingLevel
        {
            get
            {
                return secretLevelId != LevelData.invalidId;
            }
        }

        /// <summary>
        /// Builds a bottom-left offset from anchoredPosition plus rect.min, then adds the pivot's
        /// fraction of the size to get the pivot and half the size to get the center. With a
        /// parent, the parent's anchoredPosition and rect.min are added to the marker's own.
        /// Example: anchoredPosition (100, 50) and a 40 by 20 rect with min (-20, -10) and pivot
        /// (0.5, 0) give offset (80, 40), pivot (100, 40) and center (100, 50).
        /// </summary>
        static void CalcPosPair(MonoBehaviour marker, out Vector2 pivotPos, out Vector2 centerPos,
            RectTransform parent = null)
        {
            GameObject go = marker.gameObject;
            RectTransform rectTrans = go.GetComponent<RectTransform>();
            Rect rect = rectTrans.rect;

            Vector2 offset = Vector2.zero;
            if ( parent == null || parent == marker )
            {
                // use local position of Level RectTransform
                offset = rectTrans.anchoredPosition + rect.min;
            }
            else
            {
                // use position relative to the parent transform
                Rect parentRect = parent.rect;
                offset = parent.anchoredPosition + parentRect.min + rectTrans.anchoredPosition + rect.min;
            }

            pivotPos = offset + new Vector2(rectTrans.pivot.x * rect.size.x, rectTrans.pivot.y * rect.size.y);
            centerPos = offset + rect.size * 0.5f;
        }

        /// <summary>
        /// Each marker is looked up on the level object or its children, and the first match is
        /// used. Icon and cloud deltas are then measured from the level center, so a missing icon
        /// or cloud marker yields zero deltas.
        /// </summary>
        public void Setup(LevelData data, RectTransform dataTransform)
        {
            // store generic markers
            CalcPosPair(data, out pivotPos, out centerPos);

            // store node properties
            id = data.levelId;
            levelOrder = data.levelOrder;
            secretLevelId = data.secretLevelId;
            requiredBottleIds = data.requiredBottleIds;
            findBottleMessageOnFinish = data.findBottleMessageOnFinish;

            // init progression state
            progression.Init();

            GameObject levelGO = data.gameObject;

            // store special markers
            LevelIconMarker iconMarker = levelGO.GetComponentInChildren<LevelIconMarker>();
            LevelShipMarker shipMarker = levelGO.GetComponentInChildren<LevelShipMarker>();
            LevelLineMarker lineMarker = levelGO.GetComponentInChildren<LevelLineMarker>();
            LevelCloudMarker cloudMarker = levelGO.GetComponentInChildren<LevelCloudMarker>();

            // set default values
            shipCenter = centerPos;
            shipPivot = pivotPos;
            lineCenter = linePivot = centerPos;
            iconCenter = iconPivot = centerPos;
            cloudCenter = cloudPivot = centerPos;

            // Without its marker, the ship keeps both of the level's positions, while line, icon
            // and cloud keep the level center as both pivot and center.
            if ( shipMarker != null )
            {
                CalcPosPair(shipMarker, out shipPivot, out shipCenter, dataTransform);
            }

            if ( lineMarker != null )
            {
                CalcPosPair(lineMarker, out linePivot, out lineCenter, dataTransform);
            }

            if ( iconMarker != null )
            {
                CalcPosPair(iconMarker, out iconPivot, out iconCenter, dataTransform);
            }

            if ( cloudMarker != null )
            {
                CalcPosPair(cloudMarker, out cloudPivot, out cloudCenter, dataTransform);
            }

            // compute relative deltas to icons and clouds
            iconChildCenter = iconCenter - centerPos;
            iconChildPivot = iconPivot - centerPos;
            cloudChildCenter = cloudCenter - centerPos;
            cloudChildPivot = cloudPivot - centerPos;
        }
    }
}
