using System;
using System.Collections.Generic;
using UnityEngine;

using Renravio.Services;
using Renravio.Map;

namespace Renravio.Levels
{
    public class LevelGraphContent : MonoBehaviour
    {
        [SerializeField]
        private LevelGraph levelGraph;

        public LevelGraph LevelGraph
        {
            get
            {
                return levelGraph;
            }
        }

        // Bakes the level graph from the LevelData under this map content: a node per level, the
        // main line ordered by levelOrder, secret levels behind the main level naming them, the
        // bottle ids the levels require and the node rects.
        [ContextMenu("Fill Level Graph")]
        public void FillLevelGraph()
        {
            LevelData[] data = GetComponentsInChildren<LevelData>(true);
            Vector2 mapSize = GetComponent<RectTransform>().rect.size;
            levelGraph.Init(data.Length);

            List<LevelNode> mainLine = new List<LevelNode>();
            for ( Int32 i = 0; i < data.Length; i++ )
            {
                RectTransform dataTransform = data[i].GetComponent<RectTransform>();
                LevelNode node = new LevelNode();
                node.Setup(data[i], dataTransform);
                levelGraph.NodeDict.Add(node.id, node);

                // node rects relative to the map, as the culling gets the viewport
                Vector2 size = dataTransform.rect.size, min = node.centerPos - size * 0.5f;
                levelGraph.NodeRects.Add(new Rect(min.x / mapSize.x, min.y / mapSize.y, size.x / mapSize.x, size.y / mapSize.y), node.id);

                if ( node.IsMainLineLevel )
                {
                    mainLine.Add(node);
                }
                else
                {
                    levelGraph.UnorderedNodes.Add(node.id);
                }

                for ( Int32 j = 0; j < node.requiredBottleIds.Length; j++ )
                {
                    levelGraph.BottleIdDict[node.requiredBottleIds[j]] = node.id;
                }
            }
            levelGraph.NodeRects.Sort();

            // main line: ordered by levelOrder, each level leads to the next
            mainLine.Sort((a, b) => a.levelOrder.CompareTo(b.levelOrder));
            for ( Int32 i = 0; i < mainLine.Count; i++ )
            {
                levelGraph.NodeOrder.Add(mainLine[i].id);
                if ( i > 0 )
                {
                    Link(mainLine[i - 1], mainLine[i]);
                }
            }

            // secret levels branch off the main level that names them
            foreach ( LevelNode node in mainLine )
            {
                LevelNode secret = levelGraph.GetNode(node.secretLevelId);
                if ( secret != null )
                {
                    Link(node, secret);
                }
            }
        }

        static void Link(LevelNode from, LevelNode to)
        {
            from.nextNodes.Add(to.id);
            to.prevNodes.Add(from.id);
        }
    }
}
