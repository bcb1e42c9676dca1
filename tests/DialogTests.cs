/*
 * Exercises the dialog layer at two depths. The first three tests boot the game, click Launch and
 * then step engine frames with Until while reading the say dialog's text, block names and service
 * flags. The rest build flowcharts, blocks and services by hand and drive them directly. Blocks
 * made by NewBlock stop on their single Hold command, so a test decides when each one ends by
 * calling Release. The constructor adds six English and German terms to the static
 * LocalizationManager, and tests that change its language put English back in a finally block,
 * since that setting outlives a single test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fungus;
using GarsaZo.ServiceLoader;
using I2.Loc;
using Renravio;
using Renravio.Dialogs;
using Renravio.ExternAssetExtensions;
using Renravio.Localization;
using Renravio.Services;
using SmoothMoves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// J16-J18 through the start (intro dialog, game events in dialogs, another language), then the
// rules they rest on: block trackers, stage spots and the bubble side, localisation keys and fallbacks.
public class DialogTests : World
{
    public DialogTests()
    {
        // Each tuple is key, English text, German text, so a switch to German finds a term for
        // every key used below; {0} and {1} are the placeholders Translate fills.
        foreach (var (k, en, de) in new[] { ("T/Hello", "Hello", "Hallo"), ("T/Greet", "Hi {0}", "Hallo {0}"), ("T/Two", "{0} and {1}", "{0} und {1}"),
            ("T/Nested", "Item: {0}", "Ding: {0}"), ("T/Sword", "sword", "Schwert"), ("T/Flag", "flag_en", "flag_de") })
        {
            LocalizationManager.AddTerm("English", k, en);
            LocalizationManager.AddTerm("German", k, de);
        }
        // Tests begin in English even when an earlier one left German set.
        LocalizationManager.CurrentLanguage = "English";
    }

    /// <summary>
    /// Adds nothing to Fungus's Command, whose OnEnter does not continue on its own, so a block
    /// made of one Hold keeps executing until Release continues it.
    /// </summary>
    class Hold : Command { }

    /// <summary>
    /// Steps at most 1200 frames, stopping early once done is true, then asserts done, so a
    /// condition that never comes fails the test instead of looping forever.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1200 && !done(); i++) EngineLoop.Frame();
        Assert.True(done());
    }
    /// <summary>
    /// Text held by the Writer of the active say dialog; the Writer fills it over several frames,
    /// which is why tests wait on it with Until.
    /// </summary>
    static string Said => SayDialog.ActiveSayDialog.GetComponent<Writer>().targetText.text;
    /// <summary>
    /// The found Transform becomes a bool through Unity's object test, so a name with no object
    /// gives false.
    /// </summary>
    static bool Active(string name) => Build.Named<Transform>(name);
    /// <summary>
    /// Leaves the caller inside the level's intro dialog: booted, launched, and with the intro
    /// tracker executing.
    /// </summary>
    static void FirstStart()
    {
        Boot();
        Run("click Launch");
        Until(() => Svc<DialogService>().IntroDialogTracker.Executing);
    }

    /// <summary>
    /// Follows the intro dialog: Mo speaks first from the left spot with the left bubble tail, then
    /// Cap reaches the right spot, is mirrored and takes the right tail; input stays blocked and
    /// the instruction scroll hidden until the tracker stops executing.
    /// </summary>
    [Fact]
    public void J16_LevelIntro_CharactersTakeTheirSpotsAndSpeak_InputBlockedUntilInstructionsShow()
    {
        FirstStart();
        var ds = Svc<DialogService>();
        // Input is already blocked as soon as the intro tracker runs.
        Assert.True(Svc<UIService>().IsInputBlocking);
        Assert.False(Active("InstructionScroll"));
        Until(() => Said.StartsWith("Ahoy"));
        var mo = ds.GetCharacter("Mo");
        Assert.True(mo.GetComponentInChildren<BoneAnimation>().IsPlaying("Talk"));
        Assert.True(Active("LeftTail") && !Active("RightTail"));
        // The character's own flowchart keeps the spot it stands on in its "spot" string variable.
        Assert.Equal("Left", mo.GetComponentInChildren<Flowchart>().GetStringVariable("spot"));
        Until(() => Said == "Aye, captain.");
        var cap = ds.GetCharacter("Cap");
        // The position must equal SpotRight exactly, so this waits for Cap's move to finish, not
        // merely to start.
        Until(() => cap.transform.position == Build.Named<Transform>("SpotRight").position);
        Assert.Equal(Build.Named<Transform>("SpotLeft").position, mo.transform.position);
        Assert.True(ds.IntroDialogTracker.Executing);
        // A negative x scale mirrors Cap, and the tail moves to the right side with the new
        // speaker.
        Assert.True(cap.transform.localScale.x < 0 && Active("RightTail") && !Active("LeftTail"));
        Until(() => !ds.IntroDialogTracker.Executing);
        Assert.False(Svc<UIService>().IsInputBlocking);
        Assert.True(Active("InstructionScroll"));
        // Mo goes back from Talk to Idle once the dialog is over.
        Assert.True(mo.GetComponentInChildren<BoneAnimation>().IsPlaying("Idle"));
    }

    /// <summary>
    /// Makes a service on a new GameObject named after its type, registers it with the
    /// ServiceLocator and only then starts Init as a coroutine; StartCoroutine returns at Init's
    /// first yield, which is why some callers step a frame before using the service.
    /// </summary>
    static T Started<T>() where T : AbstractNeedInitService
    {
        var s = new GameObject(typeof(T).Name).AddComponent<T>();
        ServiceLocator.Instance.Register(s);
        s.StartCoroutine(s.Init());
        return s;
    }
    /// <summary>
    /// The block lives on the flowchart's GameObject, holds one Hold command and answers to the
    /// given event handler; with null, tests start it through ExecuteBlock.
    /// </summary>
    static Block NewBlock(Flowchart f, Fungus.EventHandler handler = null)
    {
        var b = f.gameObject.AddComponent<Block>();
        b.CommandList.Add(f.gameObject.AddComponent<Hold>());
        b._EventHandler = handler;
        return b;
    }
    /// <summary>
    /// Continuing the only command lets the block run past its end and stop executing.
    /// </summary>
    static void Release(Block b) => b.CommandList[0].Continue();

    /// <summary>
    /// Logs each block that starts outside the flowchart named "Moves" through the static
    /// BlockSignals event and checks the order across a level: tutorial steps, confirming the found
    /// item, the outro before the level unloads, then the map's blocks. The handler is removed in
    /// finally so it logs nothing in later tests.
    /// </summary>
    [Fact]
    public void J17_GameEventsRunTheirBlocks_ItemConfirmedOnConfirm_OutroBeforeLevelExit()
    {
        var started = new List<string>();
        BlockSignals.BlockStartHandler log = b => { if (b.GetFlowchart().name != "Moves") started.Add(b.BlockName); };
        BlockSignals.OnBlockStart += log;
        try
        {
            FirstStart();
            LevelService ls = Svc<LevelService>();
            UIService ui = Svc<UIService>();
            // Sends one command, asserts it was accepted and waits until input is no longer
            // blocked, so the next step starts from an idle UI.
            void Run(string line) { Assert.True(GameHost.Execute(line)); Until(() => !ui.IsInputBlocking); }
            // Grid point to world point through the level config; W(1, 1) below is the water dig,
            // W(6, 4) the item.
            Vector2 W(float x, float y) => ls.Config.GridToWorld(new Vector2(x, y));
            Until(() => !ui.IsInputBlocking);
            var off = W(8, 5);
            GameHost.Execute($"down {off.x} {off.y}");
            Run($"up {off.x} {off.y}");
            // Digging events are reported straight to the level service, not through the tool
            // menu; in the expected order this one gives TriedToDigInWater and the one at grid (6,
            // 4) gives ItemFound.
            ls.NotifyDiggingEvent(W(1, 1));
            Run("wait 0.1");
            Run("link hint");
            // Following the "hint" link stores the link name in the global flowchart's "hyperlink"
            // variable.
            Assert.Equal("hint", Build.Named<Transform>("GlobalFlowchart").GetComponent<Flowchart>().GetStringVariable("hyperlink"));
            Run("wait 0.1");
            ls.NotifyDiggingEvent(W(6, 4));
            Until(() => Active("ItemConfirm"));
            // One block per step so far: the intro, then ForcedAction from the tap at (8, 5),
            // TriedToDigInWater, HyperLink and ItemFound.
            Assert.Equal(new[] { "Intro", "ForcedAction", "TriedToDigInWater", "HyperLink", "ItemFound" }, started);
            Until(() => !ui.IsInputBlocking);
            GameHost.Execute("click ItemConfirm");
            Until(() => started.Contains("Outro"));
            Until(() => !Svc<DialogService>().OutroDialogTracker.Executing);
            // The level is still loaded when the outro tracker stops, and is unloaded only by the
            // time SecretLevelReminder has started.
            Assert.True(ls.HasLevel);
            Until(() => started.Contains("SecretLevelReminder"));
            Assert.False(ls.HasLevel);
            Run("wait 0.1");
            Run("click Island3");
            Run("click MapBack");
            Run("click MonkeyLeft");
            Run("click MonkeyLeft");
            // Skip(5) drops the five names checked before; each MonkeyLeft click starts the next
            // chatter block, 0 then 1.
            Assert.Equal(new[] { "ItemConfirmed", "Outro", "SecretLevelReminder", "SecretLevelLocked", "MonkeyChatter0", "MonkeyChatter1" }, started.Skip(5));
        }
        finally { BlockSignals.OnBlockStart -= log; }
    }

    /// <summary>
    /// German is set before boot so the start picks it up, and English is restored in finally even
    /// when an assertion fails.
    /// </summary>
    [Fact]
    public void J18_StartInGerman_DialogLinesAndFlagSpriteAreGerman()
    {
        LocalizationManager.CurrentLanguage = "German";
        try
        {
            FirstStart();
            Assert.Equal("German", Svc<LocalizationService>().CurrentLanguage);
            Until(() => Said.StartsWith("Ahoi!"));
            Assert.Equal("flag_de", Build.Named<Transform>("Flag").GetComponent<Image>().sprite.name);
        }
        finally { LocalizationManager.CurrentLanguage = "English"; }
    }

    /// <summary>
    /// Tracks a and a2 but not other: begin comes when the first tracked block starts, end when the
    /// last tracked one stops, whatever untracked blocks do. Trace: a starts (begin), a2 and other
    /// start, a stops while a2 runs, a2 stops (end), other stops (nothing).
    /// </summary>
    [Fact]
    public void BlockTracker_SignalsFirstBeginAndLastEnd_ForcedEnd_AndInputBlockingHandler()
    {
        var f = new GameObject("Flowchart").AddComponent<Flowchart>();
        Block a = NewBlock(f), a2 = NewBlock(f), other = NewBlock(f);
        var t = new GameObject("Tracker").AddComponent<FungusBlockTracker>();
        var log = new List<string>();
        t.onBeginBlock.AddListener(() => log.Add("begin"));
        t.onEndBlock.AddListener(() => log.Add("end"));
        t.SetBlocks(new List<Block> { a, a2 });
        f.ExecuteBlock(a);
        f.ExecuteBlock(a2);
        f.ExecuteBlock(other);
        Release(a);
        // a2 still runs, so releasing a alone gives no end.
        Assert.True(t.Executing);
        Release(a2);
        Release(other);
        Assert.Equal(new[] { "begin", "end" }, log);

        // QuitLevel forces an end even when the tracked block is not the one that runs; once only.
        t.EnableForceEnd();
        f.ExecuteBlock(other);
        Release(other);
        // The third entry comes from the untracked block other.
        Assert.Equal(new[] { "begin", "end", "end" }, log);
        // Setting or unsetting blocks while one runs signals begin or end at once.
        f.ExecuteBlock(a);
        t.UnsetBlocks();
        t.SetBlocks(new List<Block> { a });
        Release(a);
        // Executing a adds begin, UnsetBlocks while it runs adds end, SetBlocks with a still
        // running adds begin, and the release adds end, taking the log from 3 to 7 entries.
        Assert.Equal(new[] { "begin", "end", "end", "begin", "end", "begin", "end" }, log);
        // Destroyed with its blocks still set, the tracker hears no more block signals.
        UnityEngine.Object.Destroy(t.gameObject);
        // Unity destroys objects at the end of the frame, so one frame is stepped before running a
        // again.
        EngineLoop.Frame();
        f.ExecuteBlock(a);
        Release(a);
        Assert.Equal(7, log.Count);

        // The UI service gets a frame to run Init before the input-blocking handler uses it.
        var ui = Started<UIService>();
        EngineLoop.Frame();
        var blocking = NewBlock(f, f.gameObject.AddComponent<InputBlockingEventHandler>());
        // Two rounds show that blocking is released and can be taken again, not only set once.
        for (int i = 0; i < 2; i++)
        {
            f.ExecuteBlock(blocking);
            Assert.True(ui.IsInputBlocking);
            Release(blocking);
            Assert.False(ui.IsInputBlocking);
        }
    }

    /// <summary>
    /// DialogService, its global tracker and a LevelService wired to it make up the services; Mo is
    /// a prefab with its own flowchart holding an enter-left block and a leave block, and the test
    /// checks which copy runs them and where the bubble tail points.
    /// </summary>
    [Fact]
    public void Stage_SpawnsOnce_RunsTheSpotsBlocks_AndBubbleTailFollowsTheLastSpot()
    {
        var ds = Started<DialogService>();
        ds.globalDialogTracker = new GameObject("Global").AddComponent<FungusBlockTracker>();
        // Build.Set writes the LevelService's dialogService field.
        Build.Set(Started<LevelService>(), "dialogService", ds);
        EngineLoop.Frame();

        var prefab = new GameObject("Monkey");
        prefab.transform.SetParent(Off("Prefabs").transform, false);
        prefab.AddComponent<BoneAnimationCharacterClipPlayer>();
        prefab.AddComponent<Character>().nameText = "Mo";
        // Mo's default stage spot is Right, the spot that EnterStage without an argument uses
        // below.
        var ch = Build.Set(prefab.AddComponent<DialogCharacter>(), "charName", "Mo", "defaultStageSpot", StageSpot.Right);
        var chart = new GameObject("Flowchart").AddComponent<Flowchart>();
        chart.transform.SetParent(prefab.transform, false);
        var enterLeft = NewBlock(chart, Build.Set(chart.gameObject.AddComponent<EnterStageEventHandler>(), "dialogCharacter", ch, "stageSpot", StageSpot.Left));
        var leave = NewBlock(chart, Build.Set(chart.gameObject.AddComponent<LeaveStageEventHandler>(), "dialogCharacter", ch));

        var stage = new GameObject("Stage");
        new GameObject("GlobalFlowchart", typeof(Flowchart)).transform.SetParent(stage.transform);
        var dialog = stage.AddComponent<Dialog>();
        // Adding the Dialog component is enough for DialogService to hold it as DialogProp.
        Assert.Same(dialog, ds.DialogProp);

        var say = Off("Say");
        GameObject left = new GameObject("Left"), right = new GameObject("Right");
        var sayDialog = Build.Set(say.AddComponent<CustomSayDialog>(), "leftBubbleTrail", left, "rightBubbleTrail", right);
        say.SetActive(true);
        // Activating the say dialog leaves both tails off until a speaker is set.
        Assert.False(left.activeSelf || right.activeSelf);
        // Sets the speaker and reports the active tails as "L", "R", "LR" or "".
        string Tail(Character c) { sayDialog.SetCharacter(c); return (left.activeSelf ? "L" : "") + (right.activeSelf ? "R" : ""); }

        // ProclaimCast makes the stage copy of Mo under the Stage object; GetCharacter finds that
        // copy.
        dialog.ProclaimCast(new IDialogCharacter[] { ch });
        var spawned = ds.GetCharacter("Mo");
        Assert.Same(stage.transform, spawned.transform.parent);
        var speaker = spawned.GetComponent<Character>();
        var spawnedChart = spawned.GetComponentInChildren<Flowchart>();
        // Maps a prefab block to the spawned flowchart's block at the same index in GetComponents
        // order.
        Block Spawned(Block b) => spawnedChart.GetComponents<Block>()[Array.IndexOf(chart.GetComponents<Block>(), b)];

        dialog.EnterStage(ch, StageSpot.Left);
        // The spawned copy's block runs; the prefab's own stays idle.
        Assert.True(Spawned(enterLeft).IsExecuting());
        Assert.False(enterLeft.IsExecuting());
        Assert.Equal("L", Tail(speaker));
        spawned.EnterStage();
        // Without a spot the character goes to its default Right, and LastStageSpot records it for
        // the tail.
        Assert.Equal(StageSpot.Right, spawned.LastStageSpot);
        Assert.Equal("R", Tail(speaker));
        dialog.LeaveStage(ch);
        Assert.True(Spawned(leave).IsExecuting());
        // A Character with no stage spot of its own gets neither tail.
        Assert.Equal("", Tail(new GameObject("Nobody").AddComponent<Character>()));
        // FindObjectsOfType returns active objects only; exactly one DialogCharacter is expected
        // after casting, entering and leaving.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DialogCharacter>());
    }

    /// <summary>
    /// Translate fills placeholders only when the argument count matches them: "T/Greet" with 5
    /// gives "Hi 5" but with two arguments its raw text, and "T/Hello" with one argument stays
    /// "Hello". Missing keys give null with or without arguments.
    /// </summary>
    [Fact]
    public void Localisation_KeysFallbacksLanguageAndSprite()
    {
        var loc = Started<LocalizationService>();
        Assert.Equal("Hello", loc.Translate("T/Hello"));
        Assert.Null(loc.Translate("T/Missing"));
        Assert.Equal("Hi 5", loc.Translate("T/Greet", 5));
        Assert.Equal("Hello", loc.Translate("T/Hello", 5));
        Assert.Equal("a and b", loc.Translate("T/Two", "a", "b"));
        Assert.Equal("Hi {0}", loc.Translate("T/Greet", "a", "b"));
        // TranslateNested translates the argument key first, so "T/Sword" fills "Item: {0}" as
        // "sword"; a missing inner key fills it with an empty string.
        Assert.Equal("Item: sword", loc.TranslateNested("T/Nested", "T/Sword"));
        Assert.Null(loc.Translate("T/Missing", 5));
        Assert.Null(loc.Translate("T/Missing", "a", "b"));
        Assert.Equal("Item: ", loc.TranslateNested("T/Nested", "T/Missing"));
        Assert.Equal("Hello", loc.TryTranslate("T/Hello"));
        Assert.Null(loc.TryTranslate("T/Missing"));
        // TryTranslate gives null both for an unknown key and for plain text that is no key.
        Assert.Null(loc.TryTranslate("Hello there!"));
        // Letters, digits, underscore, dot and slash pass; space, hyphen and colon fail.
        Assert.True(loc.IsValidKey("Ab_1.c/D"));
        Assert.False(loc.IsValidKey("a b") || loc.IsValidKey("a-b") || loc.IsValidKey("a:b"));

        // WriterManipulated puts out the translation of a key, and plain text as it is.
        var g = Off("Writer");
        var text = g.AddComponent<Text>();
        // With the "T/" prefix, the line "Sword" is looked up as "T/Sword".
        Build.Set(g.AddComponent<LocalizerDynamicSimple>(), "locaKeyPrefix", "T/");
        var writer = g.AddComponent<WriterManipulated>();
        g.SetActive(true);
        foreach (var (line, shown) in new[] { ("Sword", "sword"), ("Hello there!", "Hello there!") })
        {
            bool done = false;
            writer.StartCoroutine(writer.Write(line, true, false, true, null, () => done = true));
            // Up to 60 frames for the writer to call back through the done action.
            for (int i = 0; i < 60 && !done; i++) EngineLoop.Frame();
            Assert.True(done);
            Assert.Equal(shown, text.text);
        }

        var holder = Off("Holder");
        // The provider sends the flag sprite through its spriteChange event once the holder
        // becomes active.
        var provider = DialogStage.Flag(holder.transform, "T/Flag");
        Sprite got = null;
        Build.Get<UnityEvent<Sprite>>(provider, "spriteChange").AddListener(s => got = s);
        holder.SetActive(true);
        Assert.Equal("flag_en", got.name);

        try
        {
            // A second service whose overwriteLanguage makes its Init switch to German;
            // StartCoroutine runs Init up to its first yield, so the checks follow at once.
            var german = Build.Set(new GameObject("Loc").AddComponent<LocalizationService>(), "overwriteLanguage", "German");
            german.StartCoroutine(german.Init());
            Assert.Equal("German", german.CurrentLanguage);
            Assert.Equal("Hallo 5", german.Translate("T/Greet", 5));
            // The listener added earlier hears the switch too and now holds the German flag.
            Assert.Equal("flag_de", got.name);
        }
        finally { LocalizationManager.CurrentLanguage = "English"; }
    }
}
