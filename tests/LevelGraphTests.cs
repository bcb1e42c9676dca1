/*
 * Builds a fresh LevelGraph for each test from LevelData components under a LevelGraphContent and
 * checks how progression moves through it: finishing a level unlocks the next main one, a found
 * bottle unlocks the secret level, the savegame carries finished levels and bottles both ways, and
 * cheats finish levels in bulk. ProgressionChanges is read right after a call to see what that
 * call changed.
 */
using System.Collections.Generic;
using System.Linq;
using GarsaZo.ServiceLoader;
using Renravio.Levels;
using Renravio.Map;
using Renravio.Services;
using UnityEngine;
using Xunit;

namespace CoreTests
{
    // J3: a map of main levels 1, 2, 3 and secret level 4 behind level 1 that needs level 1's bottle,
    // baked by LevelGraphContent as the editor does.
    public class LevelGraphTests : World
    {
        /// <summary>
        /// Each tuple is id, level order, secret level id and the ids of the bottles it needs; -1
        /// marks no order, as for secret level 4, or no secret level.
        /// </summary>
        static LevelGraph Graph()
        {
            var content = Ui<LevelGraphContent>("MapContent");
            foreach (var (id, order, secret, bottles) in new[] { (1, 1, 4, new int[0]), (2, 2, -1, new int[0]), (3, 3, -1, new int[0]), (4, -1, -1, new[] { 1 }) })
            {
                var d = Ui<LevelData>("Island" + id, content.transform);
                d.levelId = id;
                d.levelOrder = order;
                d.secretLevelId = secret;
                d.requiredBottleIds = bottles;
            }
            var graph = ScriptableObject.CreateInstance<LevelGraph>();
            // Build.Set hands the empty graph to the content, then FillLevelGraph fills it from
            // the four LevelData children.
            Build.Set(content, "levelGraph", graph).FillLevelGraph();
            return graph;
        }

        /// <summary>
        /// Ids 1 to 4 in order, kept where the node's progression says unlocked.
        /// </summary>
        static int[] Unlocked(LevelGraph g) => new[] { 1, 2, 3, 4 }.Where(id => g.GetNode(id).progression.levelUnlocked).ToArray();
        static int[] Finished(LevelGraph g) => new[] { 1, 2, 3, 4 }.Where(id => g.GetNode(id).progression.levelFinished).ToArray();

        [Fact]
        public void FinishingUnlocksTheNextLevelAndABottleTheSecretOne()
        {
            var g = Graph();
            g.ResetProgression(true);
            Assert.Equal(new[] { 1 }, Unlocked(g));
            // Level 4 counts as a secret level, so only main level 1 is unlocked.
            Assert.Equal((1, 0), (g.UnlockedMainLineLevels, g.UnlockedSecretLevels));
            Assert.Equal(1, g.NextMainLineLevel);
            Assert.False(g.SetLevelUnlocked(3, false, true)); // level 2 not finished yet

            Assert.True(g.SetLevelFinished(1, true));
            Assert.Equal(new[] { 1, 2 }, Unlocked(g)); // 4 waits for the bottle
            Assert.Equal(2, g.NextMainLineLevel);
            // ProgressionChanges keeps the last finished level and the unlocked ids by slot: slot
            // 1 holds 2, slot 2 holds -1 until the bottle fills it with 4.
            Assert.Equal(1, ProgressionChanges.FinishedLevelId);
            Assert.Equal(new[] { 2, -1 }, new[] { ProgressionChanges.GetUnlockedLevelId(1), ProgressionChanges.GetUnlockedLevelId(2) });

            Assert.True(g.SetBottleFound(1, true));
            Assert.Equal(new[] { 1, 2, 4 }, Unlocked(g));
            Assert.Equal(1, ProgressionChanges.FoundBottleId);
            Assert.Equal(4, ProgressionChanges.GetUnlockedLevelId(2));

            foreach (var id in new[] { 2, 3, 4 }) g.SetLevelFinished(id, false);
            Assert.True(g.IsGameFinished);
            Assert.Equal(-1, g.NextMainLineLevel);
            // Main levels 1 to 3 and secret level 4 are finished, so no next main level is left.
            Assert.Equal(new[] { 3, 1 }, new[] { g.FinishedMainLineLevels, g.FinishedSecretLevels });
            // Unknown ids are refused with false.
            Assert.False(g.SetLevelFinished(99, false));
            Assert.False(g.SetLevelUnlocked(99, false, false));
        }

        [Fact]
        public void ProgressionGoesThroughTheSavegame()
        {
            // A registered persistence service with an empty savegame is what WriteToSavegame and
            // ReadFromSavegame use.
            var service = new GameObject().AddComponent<PersistenceService>();
            service.Savegame = new Renravio.Persistence.SavegameModel();
            ServiceLocator.Instance.Register(service);

            var g = Graph();
            g.ResetProgression(false);
            g.SetLevelFinished(1, false);
            g.SetBottleFound(1, false);
            Assert.True(g.WriteToSavegame());
            Assert.Equal(new[] { 1 }, service.Savegame.finishedLevelIds);
            Assert.Equal(new[] { 1 }, service.Savegame.foundBottleIds);

            service.Savegame.finishedLevelIds.Add(42); // unknown ids are skipped
            var loaded = Graph();
            Assert.True(loaded.ReadFromSavegame());
            Assert.Equal(new[] { 1 }, Finished(loaded));
            // The loaded graph works out unlocks from the progress it read: 2 from finishing 1,
            // and 4 from bottle 1.
            Assert.Equal(new[] { 1, 2, 4 }, Unlocked(loaded));
            Assert.Equal(2, loaded.NextMainLineLevel);
        }

        [Fact]
        public void CheatsFinishLevelsAndFindBottles()
        {
            var g = Graph();
            g.ResetProgression(false);
            // Of the three main levels, FinishMostNormalLevels finishes one here and
            // FinishAllNormalLevels two.
            g.ApplyCheat(LevelGraph.Cheat.FinishMostNormalLevels, false);
            Assert.Equal(new[] { 1 }, Finished(g));
            g.ApplyCheat(LevelGraph.Cheat.FinishAllNormalLevels, false);
            Assert.Equal(new[] { 1, 2 }, Finished(g)); // all but the last
            g.ApplyCheat(LevelGraph.Cheat.FindAllBottleMessages, false);
            // Finding all bottles unlocks level 4, and level 3 is open because 2 is finished.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Unlocked(g));
            g.ApplyCheat(LevelGraph.Cheat.FinishAllSecretLevels, false);
            g.ApplyCheat(LevelGraph.Cheat.FinishLastLevel, false);
            Assert.True(g.IsGameFinished);

            var locked = Graph();
            locked.ResetProgression(false);
            locked.ApplyCheat(LevelGraph.Cheat.FinishLastLevel, false); // level 3 is still locked
            // Finishing the last level unlocks level 3 but not level 2, giving two unlocked main
            // levels and no secret one.
            Assert.Equal(new[] { 1, 3 }, Unlocked(locked));
            Assert.Equal((2, 0), (locked.UnlockedMainLineLevels, locked.UnlockedSecretLevels));
        }
    }
}
