using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Fungus;
using Renravio.Dialogs;
using Renravio.ExternAssetExtensions;
using Renravio.UI;
using B = Build;

// Flowchart blocks as the designers set them up: the global flowchart's event blocks, each level's
// intro, outro, forced action and item blocks, and the menu monkeys that chatter.
public static class Flowcharts
{
    public static T Cmd<T>(Flowchart f, params object[] nameValues) where T : Command => B.Set(f.gameObject.AddComponent<T>(), nameValues);
    public static T On<T>(Flowchart f, params object[] nameValues) where T : Fungus.EventHandler => B.Set(f.gameObject.AddComponent<T>(), nameValues);

    public static Block Block(Flowchart f, string name, Fungus.EventHandler handler, params Command[] commands)
    {
        var b = f.gameObject.AddComponent<Block>();
        b.BlockName = name;
        b.CommandList.AddRange(commands);
        b._EventHandler = handler;
        return b;
    }

    static Command Enter(Flowchart f, DialogCharacter c) => Cmd<CharacterEnterStageCommand>(f, "character", c, "stageSpot", c.DefaultStageSpot);
    static Command Leave(Flowchart f, DialogCharacter c) => Cmd<CharacterLeaveStageCommand>(f, "character", c);
    static Command Say(Flowchart f, DialogCharacter c, string key) => Cmd<SayLine>(f, "character", c.GetComponent<Character>(), "storyText", key);
    static Block Talk(Flowchart f, string name, Fungus.EventHandler handler, DialogCharacter c, string key, params Command[] before)
    {
        var l = new List<Command>(before) { Enter(f, c), Say(f, c, key), Leave(f, c) };
        return Block(f, name, handler, l.ToArray());
    }

    // The global flowchart on the dialog stage: a block for each global event handler.
    public static void Global(Flowchart f)
    {
        f.gameObject.AddComponent<StringVariable>().Key = "hyperlink";
        var log = Cmd<UnityEventCommand>(f);
        B.Get<UnityEvent>(log, "onEnter").AddListener(() => Debug.Log("Hyperlink clicked: " + f.GetStringVariable("hyperlink")));
        Talk(f, "HyperLink", On<HyperLinkEventHandler>(f, "linkName", "hint"), DialogStage.Mo, "Link", log);
        for (int i = 0; i < 3; i++)
            Talk(f, "MonkeyChatter" + i, On<MonkeyChatterEventHandler>(f, "chatterId", i), i < 2 ? DialogStage.Mo : DialogStage.Cap, "Chatter" + i);
        Talk(f, "SecretLevelLocked", On<SecretLevelLockedEventHandler>(f), DialogStage.Cap, "Locked");
        Talk(f, "SecretLevelReminder", On<SecretLevelReminderEventHandler>(f), DialogStage.Mo, "Reminder");
        Talk(f, "TriedToDigInWater", On<TriedToDigInWaterEventHandler>(f), DialogStage.Mo, "Water");
    }

    // A level's flowchart: the intro when the level starts, the outro after the treasure (it ends
    // the level with QuitLevel), a line when the first forced action fails, and blocks for the item
    // found in the treasure, if any.
    public static void Level(GameObject root)
    {
        var f = root.GetComponentInChildren<Flowchart>();
        var level = root.GetComponent<Renravio.Levels.Level>();
        string itemName = level.ItemInTreasure ? level.ItemInTreasure.Name : null;
        DialogCharacter mo = DialogStage.Mo, cap = DialogStage.Cap;
        Block(f, "Intro", On<LevelStartedEventHandler>(f),
            Cmd<ProclaimCastCommand>(f, "cast", new List<AbstractDialogCharacter> { mo, cap }),
            Enter(f, mo), Cmd<PlayCharacterClipCommand>(f, "characterClipPlayData", DialogStage.MoTalk), Say(f, mo, "Intro"),
            Enter(f, cap), Cmd<PlayCharacterClipCommand>(f, "characterClipPlayData", DialogStage.CapTalk), Say(f, cap, "IntroReply"),
            Leave(f, cap), Leave(f, mo));
        Talk(f, "Outro", On<TreasureFoundEventHandler>(f), mo, "Treasure").CommandList.Add(Cmd<QuitLevelCommand>(f));
        if (level.forcedActions.HasEntries)
            Talk(f, "ForcedAction", On<ForcedActionEventHandler>(f, "actionEventName", level.forcedActions.entries[0].actionName), mo, "Forced");
        if (string.IsNullOrEmpty(itemName)) return;
        Talk(f, "ItemFound", On<ItemFoundEventHandler>(f, "itemName", itemName), mo, "ItemFound");
        // No line here: the outro follows the confirmation at once and speaks.
        var log = Cmd<UnityEventCommand>(f);
        B.Get<UnityEvent>(log, "onEnter").AddListener(() => Debug.Log("Item confirmed: " + itemName));
        Block(f, "ItemConfirmed", On<ItemConfirmedEventHandler>(f, "itemName", itemName), log, Cmd<PlayCharacterClipCommand>(f, "characterClipPlayData", DialogStage.CapWave));
    }

    // The monkeys on the menu screen: each tap reports the next chatter id of its range.
    public static void Monkeys(Transform canvas)
    {
        var menu = canvas.Find(Renravio.GameScreenEnum.Menu.ToString());
        for (int i = 0; i < 2; i++)
        {
            var m = B.Obj(i == 0 ? "MonkeyLeft" : "MonkeyRight", menu, typeof(RectTransform), typeof(Image), typeof(MonkeyChatter));
            ((RectTransform)m.transform).anchoredPosition = new Vector2(i == 0 ? -400 : 400, -200);
            B.Set(m.GetComponent<MonkeyChatter>(), "chatterIdMin", i * 2, "chatterIdMax", i == 0 ? 1 : 2);
        }
    }
}

// A Say-like command (the designers' Fungus Say): shows the say dialog's panel, names the speaker
// (which turns the bubble tail), writes the line through the dialog's Writer, holds it a moment,
// hides the panel and continues.
public class SayLine : Command
{
    [SerializeField] protected Character character;
    [SerializeField] protected string storyText;
    [SerializeField] protected float hold = 0.3f;

    public override void OnEnter() => StartCoroutine(Run());

    IEnumerator Run()
    {
        var say = SayDialog.ActiveSayDialog;
        var panel = say.transform.GetChild(0).gameObject;
        panel.SetActive(true);
        say.SetCharacter(character);
        yield return say.GetComponent<Writer>().Write(storyText, true, false, true, null, null);
        yield return new WaitForSeconds(hold);
        panel.SetActive(false);
        Continue();
    }
}
