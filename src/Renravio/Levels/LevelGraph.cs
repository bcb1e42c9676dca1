/*
 * Stores the baked level graph as an asset and tracks the player's progress through it. nodeDict
 * holds each LevelNode by id, nodeOrder lists main line ids in order, unorderedNodes holds the
 * remaining ids, and bottleIdDict maps a bottle id to the level that needs it. SetLevelFinished,
 * SetLevelUnlocked and SetBottleFound update node progression and the runtime counters, and they
 * pass unlocks on to following levels and to levels waiting on a bottle. ReadFromSavegame rebuilds
 * progress by resetting and then replaying saved ids through those setters, and WriteToSavegame
 * stores them back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Renravio.Services;
using Renravio.Persistence;
using Renravio.Map;
using GarsaZo.ServiceLoader;

namespace Renravio.Levels
{
    [CreateAssetMenu(fileName = "levelGraph", menuName = "Renravio/Levels/Level Graph")]
    public class LevelGraph : ScriptableObject
    {
        /// <summary>
        /// Maps a level id to its LevelNode; Init uses the capacity constructor.
        /// </summary>
        [Serializable]
        public class NodeDictType : SerializableDictionaryWrapper<int, LevelNode>
        {
            public NodeDictType(int capacity) : base(capacity)
            {
            }
        }

        /// <summary>
        /// Maps a required bottle id to the id of the level requiring it. When the graph is filled,
        /// a later level requiring the same bottle overwrites the earlier entry.
        /// </summary>
        [Serializable]
        public class BottleIdDictType : SerializableDictionaryWrapper<int, int>
        {
            public BottleIdDictType() :  base()
            {
            }
        }

        [SerializeField]
        private String scenePath = @"Assets\_Renravio\Scenes\";
        [SerializeField]
        private NodeDictType nodeDict;
        [SerializeField]
        private SortedRects nodeRects;
        /// <summary>
        /// Main line level ids sorted by levelOrder; index 0 is the level ResetProgression unlocks
        /// first.
        /// </summary>
        [SerializeField]
        private List<Int32> nodeOrder;
        [SerializeField]
        private BottleIdDictType bottleIdDict;
        [SerializeField]
        private List<Int32> unorderedNodes;
        /// <summary>
        /// These progress fields are not saved with the asset. ResetProgression zeroes the
        /// counters, and ReadFromSavegame rebuilds them by replaying saved progress.
        /// </summary>
        [NonSerialized]
        private Int32 nextMainLineLevel = LevelData.invalidId;
        [NonSerialized]
        private Int32 finishedMainLineLevels;
        [NonSerialized]
        private Int32 finishedSecretLevels;
        [NonSerialized]
        private Int32 unlockedMainLineLevels;
        [NonSerialized]
        private Int32 unlockedSecretLevels;

        public String ScenePath
        {
            get
            {
                return scenePath;
            }
        }

        public NodeDictType NodeDict
        {
            get
            {
                return nodeDict;
            }
        }

        public SortedRects NodeRects
        {
            get
            {
                return nodeRects;
            }
        }

        public List<Int32> NodeOrder
        {
            get
            {
                return nodeOrder;
            }
        }

        public BottleIdDictType BottleIdDict
        {
            get
            {
                return bottleIdDict;
            }
        }

        public List<Int32> UnorderedNodes
        {
            get
            {
                return unorderedNodes;
            }
        }

        public Int32 MainLineLevelCount
        {
            get
            {
                return nodeOrder.Count;
            }
        }

        public Int32 TotalLevelCount
        {
            get
            {
                return nodeDict.Count;
            }
        }

        /// <summary>
        /// Every node outside nodeOrder counts as secret; for example, 12 nodes with 9 on the main
        /// line give 3.
        /// </summary>
        public Int32 SecretLevelCount
        {
            get
            {
                return TotalLevelCount - MainLineLevelCount;
            }
        }

        public Int32 NextMainLineLevel
        {
            get
            {
                return nextMainLineLevel;
            }
        }

        /// <summary>
        /// The levelOrder of the pending main line level, or invalidId once none is pending.
        /// </summary>
        public Int32 NextMainLineLevelOrder
        {
            get
            {
                return IsValidLevel(nextMainLineLevel) ? nodeDict[nextMainLineLevel].levelOrder : LevelData.invalidId;
            }
        }

        public Int32 FirstMainLineLevel
        {
            get
            {
                return nodeOrder.Count > 0 ? nodeOrder[0] : LevelData.invalidId;
            }
        }

        public Int32 LastMainLineLevel
        {
            get
            {
                return nodeOrder.Count > 0 ? nodeOrder[nodeOrder.Count - 1] : LevelData.invalidId;
            }
        }

        /// <summary>
        /// Needs at least two main line levels; with only one it returns invalidId rather than that
        /// level.
        /// </summary>
        public Int32 SecondLastMainLineLevel
        {
            get
            {
                return nodeOrder.Count > 1 ? nodeOrder[nodeOrder.Count - 2] : LevelData.invalidId;
            }
        }

        public Boolean HasMainLineLevels
        {
            get
            {
                return nodeOrder != null && nodeOrder.Count > 0;
            }
        }

        public Int32 FinishedMainLineLevels
        {
            get
            {
                return finishedMainLineLevels;
            }
        }

        public Int32 FinishedSecretLevels
        {
            get
            {
                return finishedSecretLevels;
            }
        }

        public Int32 UnfinishedMainLineLevels
        {
            get
            {
                return MainLineLevelCount - finishedMainLineLevels;
            }
        }

        public Int32 UnfinishedSecretLevels
        {
            get
            {
                return SecretLevelCount - finishedSecretLevels;
            }
        }

        public Int32 UnlockedMainLineLevels
        {
            get
            {
                return unlockedMainLineLevels;
            }
        }

        public Int32 UnlockedSecretLevels
        {
            get
            {
                return unlockedSecretLevels;
            }
        }

        /// <summary>
        /// Only compares the id against LevelData.invalidId; it does not check that the id is in
        /// nodeDict.
        /// </summary>
        public bool IsValidLevel(Int32 levelId)
        {
            return levelId > LevelData.invalidId;
        }

        public Boolean IsMainLineLevel(Int32 levelId)
        {
            return IsValidLevel(levelId) && nodeDict[levelId].levelOrder > LevelData.invalidId;
        }

        public Boolean IsSecretLevel(Int32 levelId)
        {
            return IsValidLevel(levelId) && nodeDict[levelId].levelOrder == LevelData.invalidId;
        }

        /// <summary>
        /// Bottle ids are level ids in this graph; true when some level waits on this bottle.
        /// </summary>
        public Boolean IsBottleOfLevelRequired(Int32 bottleId)
        {
            return bottleIdDict.ContainsKey(bottleId);
        }

        /// <summary>
        /// True once both finished counters reach their totals. Only SetLevelFinished raises those
        /// counters, so progress has to be replayed after a reset or load.
        /// </summary>
        public Boolean IsGameFinished
        {
            get
            {
                return FinishedMainLineLevels == MainLineLevelCount && FinishedSecretLevels == SecretLevelCount;
            }
        }

        /// <summary>
        /// Returns null for ids that are not in the graph, which lets callers skip bad savegame
        /// entries.
        /// </summary>
        public LevelNode GetNode(Int32 id)
        {
            if ( nodeDict.ContainsKey(id) )
            {
                return nodeDict[id];
            }

            return null;
        }

        /// <summary>
        /// Replaces every serialized collection with an empty one sized for nodeCount, dropping any
        /// previous graph. The runtime counters are not touched.
        /// </summary>
        public void Init(Int32 nodeCount)
        {
            nodeDict = new NodeDictType(nodeCount);
            nodeRects = new SortedRects(nodeCount);
            nodeOrder = new List<Int32>(nodeCount);
            bottleIdDict = new BottleIdDictType();
            unorderedNodes = new List<Int32>();
        }

        /// <summary>
        /// Counts the required bottles whose level has its bottle message found. An empty array
        /// gives 0 == 0, so a node with no requirements passes.
        /// </summary>
        Boolean HasAllBottleIdsFound(LevelNode node)
        {
            Int32 foundBottleIds = 0;
            for ( Int32 i = 0; i < node.requiredBottleIds.Length; i++ )
            {
                Int32 id = node.requiredBottleIds[i];
                if ( nodeDict[id].progression.bottleMessageFound )
                {
                    foundBottleIds++;
                }
            }

            return foundBottleIds == node.requiredBottleIds.Length;
        }

        /// <summary>
        /// A secret level needs only its bottles. A main line level other than the first also needs
        /// every node in prevNodes finished: with predecessor A unfinished, level B stays locked.
        /// </summary>
        Boolean MeetsUnlockRequirements(LevelNode node)
        {
            // if required bottleIds are not all found, node is locked
            if ( !HasAllBottleIdsFound(node) )
            {
                return false;
            }

            // skip level graphs without any main line levels
            if ( node.id <= LevelData.invalidId || nodeOrder.Count == 0 )
            {
                return true;
            }

            // first main line level is immediately unlocked
            if ( node.id == FirstMainLineLevel )
            {
                return true;
            }

            // secret levels are simply unlocked immediately by main line levels
            if ( node.IsSecretLevel )
            {
                return true;
            }

            // if all required bottle ids are found and all preceeding levels are completed,
            // the level is unlocked
            for ( Int32 i = 0; i < node.prevNodes.Count; i++ )
            {
                LevelNode prevNode = nodeDict[node.prevNodes[i]];
                if ( !prevNode.progression.levelFinished )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true for a fresh unlock and for a level that was already unlocked, and false
        /// only for an unknown id or unmet requirements. The ProgressionChanges push comes only
        /// after the requirement check passes, and a failed push still unlocks the level. Each
        /// fresh unlock raises exactly one of the two unlock counters.
        /// </summary>
        public bool SetLevelUnlocked(Int32 levelId, Boolean updateProgressionChanges, Boolean checkRequirements)
        {
            LevelNode node = GetNode(levelId);

            // if level id is invalid, nothing to unlock
            if ( node == null )
            {
                Debug.LogWarningFormat("Can't unlock invalid level id <i>{0}</i>", levelId);
                return false;
            }
            // skip already unlocked nodes
            else if ( node.progression.levelUnlocked )
            {
                return true;
            }
            // check unlock requirements if desired
            else if ( checkRequirements && !MeetsUnlockRequirements(node) )
            {
                return false;
            }
            else if ( updateProgressionChanges && !ProgressionChanges.PushUnlockedLevelId(node.id) )
            {
                Debug.LogWarningFormat("Can't add level id <i>{0}</i> to ProgressionChanges", levelId);
            }

            node.progression.levelUnlocked = true;
            if ( IsMainLineLevel(levelId) )
            {
                unlockedMainLineLevels++;
            }
            else
            {
                unlockedSecretLevels++;
            }

            return true;
        }

        /// <summary>
        /// Unlocks the level itself without checks, then tries each following node with checks, so
        /// a main line successor opens once all its predecessors are finished. For example,
        /// finishing main line level 3 with next nodes 4 and secret 20 unlocks both if their bottle
        /// needs are met, and sets nextMainLineLevel to 4. A level that is already finished returns
        /// early and is not counted again.
        /// </summary>
        public bool SetLevelFinished(Int32 levelId, Boolean updateProgressionChanges)
        {
            LevelNode node = GetNode(levelId);

            // if level id is invalid, nothing to finish
            if ( node == null )
            {
                Debug.LogWarningFormat("Can't finish invalid level id <i>{0}</i>", levelId);
                return false;
            }
            // skip already completed nodes
            else if ( node.progression.levelFinished )
            {
                return true;
            }

            if ( updateProgressionChanges )
            {
                ProgressionChanges.FinishedLevelId = node.id;
            }

            // ensure node is unlocked and mark as finished
            SetLevelUnlocked(levelId, false, false);
            node.progression.levelFinished = true;

            // try to unlock the following levels
            for ( Int32 i = 0; i < node.nextNodes.Count; i++ )
            {
                LevelNode nextNode = nodeDict[node.nextNodes[i]];
                SetLevelUnlocked(nextNode.id, updateProgressionChanges, true);
                // Only a main line successor becomes the pending main line level; a secret
                // successor leaves it unchanged.
                if ( nextNode.levelOrder != LevelData.invalidId )
                {
                    nextMainLineLevel = nextNode.id;
                }
            }

            // update next main line level
            if ( levelId == LastMainLineLevel )
            {
                // The last main line level has no main line successor, so no main line level is
                // pending after it.
                nextMainLineLevel = LevelData.invalidId;
            }

            // find bottle message if required
            if ( node.findBottleMessageOnFinish )
            {
                // This can in turn unlock the level waiting on this level's bottle.
                SetBottleFound(levelId, updateProgressionChanges);
            }

            // Counted only on the first finish, because already finished levels returned earlier.
            if ( IsMainLineLevel(levelId) )
            {
                finishedMainLineLevels++;
            }
            else
            {
                finishedSecretLevels++;
            }

            return true;
        }

        /// <summary>
        /// The bottle id is the id of the level holding the message, and it indexes nodeDict
        /// directly, so it is expected to be in the graph. A bottle that no level requires is still
        /// marked found after the warning. When a level does require it, that level is tried with
        /// full requirement checks, so it opens only if its other bottles and predecessors allow.
        /// </summary>
        public bool SetBottleFound(Int32 levelId, Boolean updateProgressionChanges)
        {
            // check whether any level requires this bottle id
            Boolean bottleIdRequired = bottleIdDict.ContainsKey(levelId);
            if ( !bottleIdRequired )
            {
                Debug.LogWarningFormat("Bottle id <i>{0}</i> has been found, but no level requires it", levelId);
            }

            LevelNode node = nodeDict[levelId];

            // skip already found bottles messages
            if ( node.progression.bottleMessageFound )
            {
                return true;
            }

            if ( updateProgressionChanges )
            {
                ProgressionChanges.FoundBottleId = node.id;
            }

            node.progression.bottleMessageFound = true;

            if ( bottleIdRequired )
            {
                // bottleIdDict keeps one requiring level per bottle, so only that level is
                // retried.
                Int32 levelRequiringBottleId = bottleIdDict[levelId];
                LevelNode levelNode = nodeDict[levelRequiringBottleId];
                SetLevelUnlocked(levelNode.id, updateProgressionChanges, true);
            }

            return true;
        }

        /// <summary>
        /// Clears every node's progression and all four counters, then unlocks the first main line
        /// level without requirement checks or a ProgressionChanges push. ProgressionChanges itself
        /// is reset last when requested.
        /// </summary>
        public void ResetProgression(Boolean updateProgressionChanges)
        {
            foreach ( Int32 id in nodeDict.Keys )
            {
                nodeDict[id].progression.Init();
            }

            finishedMainLineLevels = finishedSecretLevels = unlockedMainLineLevels = unlockedSecretLevels = 0;

            // unlock the first main line level
            if ( HasMainLineLevels )
            {
                nextMainLineLevel = nodeOrder[0];
                SetLevelUnlocked(nextMainLineLevel, false, false);
            }

            if ( updateProgressionChanges )
            {
                ProgressionChanges.Reset();
            }
        }

        /// <summary>
        /// Logs the action name and returns null when the service locator yields no
        /// PersistenceService; both savegame methods then return false.
        /// </summary>
        SavegameModel GetSaveGame(String action)
        {
            PersistenceService service = ServiceLocator.Instance.GetService<PersistenceService>();

            if ( service == null )
            {
                Debug.LogErrorFormat("Cannot retrieve persistence service for savegame {0}!", action);
                return null;
            }

            return service.Savegame;
        }

        /// <summary>
        /// Replays finished levels before found bottles, using the gameplay setters without
        /// ProgressionChanges, so unlocks and counters are recomputed rather than loaded. Saved
        /// finishes can come in any order, because each finish unlocks its own node without checks
        /// and tries its successors.
        /// </summary>
        public bool ReadFromSavegame()
        {
            SavegameModel savegame = GetSaveGame("reading");
            if ( savegame == null )
            {
                return false;
            }

            // init level graph progress
            ResetProgression(true);

            // process save progress
            if ( savegame.finishedLevelIds != null )
            {
                for ( Int32 i = 0; i < savegame.finishedLevelIds.Count; i++ )
                {
                    Int32 levelId = savegame.finishedLevelIds[i];
                    LevelNode node = GetNode(levelId);

                    // log if node is not within the graph... And ignore it to be robust to config errors.
                    if ( node == null )
                    {
                        Debug.LogWarningFormat("Savegame contains invalid finished level id <i>{0}</i>", levelId);
                        continue;
                    }

                    // otherwise, unlock in graph
                    SetLevelFinished(levelId, false);
                }
            }

            // process save progress
            if ( savegame.foundBottleIds != null )
            {
                for ( Int32 i = 0; i < savegame.foundBottleIds.Count; i++ )
                {
                    Int32 levelId = savegame.foundBottleIds[i];
                    LevelNode node = GetNode(levelId);

                    // log if node is not within the graph... And ignore it to be robust to config errors.
                    if ( node == null )
                    {
                        Debug.LogWarningFormat("Savegame contains invalid found bottle id <i>{0}</i>", levelId);
                        continue;
                    }

                    // otherwise, unlock in graph
                    SetBottleFound(levelId, false);
                }
            }

            return true;
        }

        /// <summary>
        /// Overwrites both id lists with new ones and records only the finished and bottle-found
        /// flags. Unlock state is not written; ReadFromSavegame derives it from these two lists.
        /// </summary>
        public bool WriteToSavegame()
        {
            SavegameModel savegame = GetSaveGame("writing");
            if ( savegame == null )
            {
                return false;
            }

            // reset savegame progression
            savegame.finishedLevelIds = new List<Int32>();
            savegame.foundBottleIds = new List<Int32>();

            // determine finished levels
            foreach ( Int32 nodeId in nodeDict.Keys )
            {
                LevelNode node = nodeDict[nodeId];

                if ( node.progression.levelFinished )
                {
                    savegame.finishedLevelIds.Add(nodeId);
                }

                if ( node.progression.bottleMessageFound )
                {
                    savegame.foundBottleIds.Add(nodeId);
                }
            }

            return true;
        }

        /// <summary>
        /// Each Most variant maps to its All counterpart, with one level left out of the loop.
        /// </summary>
        public enum Cheat
        {
            // core cheats
            FinishAllNormalLevels,
            FinishAllSecretLevels,
            FindAllBottleMessages,
            // variants leaving one out
            FinishMostNormalLevels,
            FinishMostSecretLevels,
            FindMostBottleMessages,
            // levels to finish
            FinishLastLevel,
            FinishSecondLastLevel,
        }

        /// <summary>
        /// The first switch turns a Most cheat into its All cheat and sets levelsLeftOut to 1; the
        /// second switch runs it. FinishAllNormalLevels stops before the last main line level: with
        /// 10 main line levels it finishes indices 0 to 8, and the Most variant stops at 7.
        /// </summary>
        public void ApplyCheat(Cheat cheat, Boolean updateProgressionChanges)
        {
            Int32 levelsLeftOut = 0;
            switch ( cheat )
            {
                case Cheat.FinishMostNormalLevels:
                    levelsLeftOut = 1;
                    cheat = Cheat.FinishAllNormalLevels;
                    break;
                case Cheat.FinishMostSecretLevels:
                    levelsLeftOut = 1;
                    cheat = Cheat.FinishAllSecretLevels;
                    break;
                case Cheat.FindMostBottleMessages:
                    levelsLeftOut = 1;
                    cheat = Cheat.FindAllBottleMessages;
                    break;
            }

            switch ( cheat )
            {
                case Cheat.FinishAllNormalLevels:
                    for ( Int32 i = 0; i < nodeOrder.Count - 1 - levelsLeftOut; i++ )
                    {
                        SetLevelFinished(nodeOrder[i], updateProgressionChanges);
                    }
                    return;
                case Cheat.FinishAllSecretLevels:
                    // Left-out levels come from the end of unorderedNodes, and ids that are not
                    // secret levels are skipped.
                    for ( Int32 i = 0; i < unorderedNodes.Count - levelsLeftOut; i++ )
                    {
                        LevelNode node = GetNode(unorderedNodes[i]);
                        if ( node.IsSecretLevel )
                            SetLevelFinished(unorderedNodes[i], updateProgressionChanges);
                    }
                    return;
                case Cheat.FindAllBottleMessages:
                    for ( Int32 i = 0; i < unorderedNodes.Count - levelsLeftOut; i++ )
                    {
                        LevelNode node = GetNode(unorderedNodes[i]);
                        // A secret level's first predecessor is the main level that branches to
                        // it, so that main level's bottle message is the one marked found.
                        if ( node.IsSecretLevel )
                            SetBottleFound(node.prevNodes[0], updateProgressionChanges);
                    }
                    return;
                // Finishing the last main line level also clears nextMainLineLevel.
                case Cheat.FinishLastLevel:
                    SetLevelFinished(LastMainLineLevel, updateProgressionChanges);
                    return;
                case Cheat.FinishSecondLastLevel:
                    SetLevelFinished(SecondLastMainLineLevel, updateProgressionChanges);
                    return;
            }
        }
    }
}
