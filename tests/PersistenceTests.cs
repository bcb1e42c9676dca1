/*
 * Checks the save layer against a temporary save folder: PersistenceService reads and writes the
 * savegame and settings models through a user-folder persister, with an asset persister for
 * app-folder reads. OneFilePersister keeps every key in one file, and its PersistType decides when
 * that file is written and reread. The XML and binary serializers must round-trip a model and give
 * null on bad input, and the aggregator writes a version key and refuses older ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarsaZo.Persistence;
using Renravio.Persistence;
using Renravio.Services;
using UnityEngine;
using Xunit;

namespace CoreTests
{
    // J2: persisters, serializers and the save models in a temporary save folder.
    public class PersistenceTests : World
    {
        /// <summary>
        /// All four app-folder flags are turned off so only the given persister is used unless a
        /// test sets one back.
        /// </summary>
        PersistenceService Service(AbstractPersisterComponent persister) =>
            Build.Set(new GameObject("Persistence").AddComponent<PersistenceService>(), "readSavegameFromAppFolder", false,
                "readSettingsFromAppFolder", false, "writeSavegameToAppFolder", false, "writeSettingsToAppFolder", false,
                "userFolderPersister", persister, "appFolderPersister", new GameObject().AddComponent<AssetPersister>());

        /// <summary>
        /// Every OneFile persister points at Saves/data.json, so one instance can write what a
        /// fresh one reads.
        /// </summary>
        static OneFilePersister OneFile(PersistTypes type)
        {
            var p = new GameObject("OneFile").AddComponent<OneFilePersister>();
            p.PersistType = type;
            return Build.Set(p, "relativePath", "Saves/data.json");
        }

        [Fact]
        public void SavegameAndSettingsSurviveARestartAndAReset()
        {
            // EachKeyOneFilePersister keeps one file per key, so the savegame key ends up in
            // Saves/savegame.json. On an empty folder shipLevelId is -1 and the first startup flag
            // is set.
            var first = Service(Build.Set(new GameObject().AddComponent<EachKeyOneFilePersister>(), "relativePath", "Saves/", "fileEnding", ".json"));
            first.Read();
            Assert.Equal(-1, first.Savegame.shipLevelId);
            Assert.True(first.Settings.IsFirstStartup);
            first.Savegame.finishedLevelIds = new List<int> { 1, 2 };
            first.Savegame.shipLevelId = 2;
            first.Settings.SetFirstStartupDone();
            first.Settings.soundVolume = 0.25f;
            first.Write();
            Assert.Contains("\"shipLevelId\": 2", File.ReadAllText(Path.Combine(Dir, "Saves", "savegame.json")));

            // A second service on the same folder stands for a restart: all four written values
            // must come back.
            var again = Service(Build.Set(new GameObject().AddComponent<EachKeyOneFilePersister>(), "relativePath", "Saves/", "fileEnding", ".json"));
            again.Read();
            Assert.Equal(new[] { 1, 2 }, again.Savegame.finishedLevelIds);
            Assert.Equal(2, again.Savegame.shipLevelId);
            Assert.False(again.Settings.IsFirstStartup);
            Assert.Equal(0.25f, again.Settings.soundVolume);

            // Reset sets the defaults in memory; Close and Read show the defaults were also
            // persisted, since the first startup flag is set again.
            again.Reset();
            Assert.Equal(-1, again.Savegame.shipLevelId);
            again.Close();
            again.Read();
            Assert.Equal(-1, again.Savegame.shipLevelId);
            Assert.True(again.Settings.IsFirstStartup);
        }

        [Fact]
        public void AppFolderSavegameIsReadFromItsTextAsset()
        {
            // With readSavegameFromAppFolder on, the savegame comes from the asset's JSON, while
            // settings still come from the empty user folder.
            var service = Build.Set(Service(OneFile(PersistTypes.Clean)), "readSavegameFromAppFolder", true, "appFolderPersister",
                Build.Set(new GameObject().AddComponent<AssetPersister>(), "savegame", new TextAsset("{\"shipLevelId\": 4}")));
            service.Read();
            Assert.Equal(4, service.Savegame.shipLevelId);
            Assert.True(service.Settings.IsFirstStartup);
        }

        [Fact]
        public void OneFileHoldsAllKeysForAFreshPersister()
        {
            var writer = OneFile(PersistTypes.Clean);
            new SavegameModel { shipLevelId = 7, foundBottleIds = new List<int> { 3 } }.Write(writer, "savegame");
            new SettingsModel { musicVolume = 0.1f }.Write(writer, "settings");

            var reader = OneFile(PersistTypes.Clean);
            var back = (SavegameModel)SavegameModel.Read(reader, "savegame");
            Assert.Equal(7, back.shipLevelId);
            Assert.Equal(new[] { 3 }, back.foundBottleIds);
            Assert.Equal(0.1f, ((SettingsModel)SettingsModel.Read(reader, "settings")).musicVolume);
            // A key that was never written reads back as null.
            Assert.Null(SavegameModel.Read(reader, "other"));
        }

        // Clean and DirtyRead write through to the file; Clean and DirtyWrite reload the file on a read.
        [Theory]
        [InlineData(PersistTypes.Clean, true, true)]
        [InlineData(PersistTypes.Dirty, false, false)]
        [InlineData(PersistTypes.DirtyRead, true, false)]
        [InlineData(PersistTypes.DirtyWrite, false, true)]
        public void PersistTypeDecidesWhenTheFileIsWrittenAndRead(PersistTypes type, bool writesThrough, bool reloads)
        {
            var p = OneFile(type);
            var file = Path.Combine(Dir, "Saves", "data.json");
            // Dirty: no file appears, a reads 1 from memory, b is never reloaded, and WriteAll
            // writes the remembered a. Clean: the fresh writer's file holds only b, the reload
            // replaces p's keys with it, so WriteAll leaves no a.
            p.Write("a", "1");
            Assert.Equal(writesThrough, File.Exists(file));
            Assert.Equal("1", p.Read("a"));

            OneFile(PersistTypes.Clean).Write("b", "2");
            Assert.Equal(reloads ? "2" : "", p.Read("b"));
            p.WriteAll();
            Assert.Equal(reloads ? "" : "1", OneFile(PersistTypes.Clean).Read("a"));
        }

        [Fact]
        public void XmlAndBinarySerializersRoundTripAndFailSoftly()
        {
            var model = new SavegameModel { shipLevelId = 4, finishedLevelIds = new List<int> { 1, 5 }, foundBottleIds = new List<int>() };
            var xml = new XMLSerializer<SavegameModel>();
            var x = (SavegameModel)xml.Deserialize(xml.Serialize(model));
            Assert.Equal(4, x.shipLevelId);
            Assert.Equal(new[] { 1, 5 }, x.finishedLevelIds);
            // Empty or truncated XML gives null, and a SettingsModel given to a savegame
            // serializer gives an empty string.
            Assert.Null(xml.Deserialize(""));
            Assert.Null(xml.Deserialize("<SavegameModel><shipLevelId>x"));
            Assert.Equal("", xml.Serialize(new SettingsModel()));

            var bin = new BinarySerializer();
            var text = bin.Serialize(model);
            // The binary form is encoded text, so the field name does not show in it.
            Assert.DoesNotContain("shipLevelId", text);
            var b = (SavegameModel)bin.Deserialize(text);
            Assert.Equal(4, b.shipLevelId);
            Assert.Equal(new[] { 1, 5 }, b.finishedLevelIds);
            Assert.Null(bin.Deserialize(""));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => bin.Deserialize(bin.Serialize(new Version(1, 2)))); // no type but the game's own
        }

        [Fact]
        public void AggregatorWritesTheVersionAndRefusesTooOldSavegames()
        {
            var std = OneFile(PersistTypes.Clean);
            var service = Service(std);
            service.Read();
            service.Savegame.shipLevelId = 9;
            // Current version 3, oldest accepted 2.
            var agg = Build.Set(new GameObject().AddComponent<PersistenceAggregatorService>(), "stdPersister", std,
                "persistenceServices", new List<AbstractPersistenceService> { service }, "currentVersion", 3, "minimalVersion", 2);
            agg.ReadVersion(); // no version yet counts as the current one
            // Writes version 3 and each service's data under its own key into the standard
            // persister's file.
            agg.Write();
            Assert.Equal("3", OneFile(PersistTypes.Clean).Read("version"));
            Assert.Contains("shipLevelId", OneFile(PersistTypes.Clean).Read("savegame"));
            // The stored 3 is accepted, but a stored 1 is below the minimal 2 and throws.
            agg.ReadVersion();

            std.Write("version", "1");
            Assert.Throws<Exception>(() => agg.ReadVersion());
        }
    }
}
