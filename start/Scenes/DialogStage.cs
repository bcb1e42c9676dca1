/*
 * Builds the dialog stage on the Dialog screen from code. Build adds the English and German dialog
 * terms first, then two stage spots and the say dialog with its panel, flag, texts, writer and
 * audio. It then adds the character prefabs Mo and Cap, kept in static fields with their clip
 * data, and only after that the global flowchart, whose blocks read those fields. Each character
 * carries its own flowchart of enter and leave moves, and StageEventWiring hooks the character's
 * stage events to that flowchart's adapter on Awake.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Fungus;
using SmoothMoves;
using Renravio.Dialogs;
using Renravio.ExternAssetExtensions;
using Renravio.Localization;
using Renravio.Services;
using B = Build;

// The dialog stage on the Dialog screen: stage spots, the say dialog (CustomSayDialog with a
// WriterManipulated writer that localises keys), the character prefabs Mo and Cap with their clip
// data, and the global flowchart's blocks.
public static class DialogStage
{
    /// <summary>
    /// These fields and the clip data below are set by Build and are null before it runs; the
    /// blocks built in Flowcharts read them, so Build must come first.
    /// </summary>
    public static DialogCharacter Mo, Cap;
    public static CharacterClipPlayData MoTalk, CapTalk, CapWave;

    /// <summary>
    /// Triples of term key, English text and German text; the texts of the Flag term are the sprite
    /// names that Flag adds as translated objects.
    /// </summary>
    static readonly string[] Terms =
    {
        "Intro", "Ahoy! Draw your lines, then dig where the treasure lies.", "Ahoi! Zeichne deine Linien und grabe, wo der Schatz liegt.",
        "IntroReply", "Aye, captain.", "Jawohl, Kapitän.",
        "Treasure", "The treasure is ours!", "Der Schatz gehört uns!",
        "ItemFound", "What is that?", "Was ist das?",
        "Chatter0", "Ook!", "Uk!",
        "Chatter1", "Ook ook!", "Uk uk!",
        "Chatter2", "Quiet, monkey.", "Ruhe, Affe.",
        "Locked", "That island is still locked.", "Diese Insel ist noch verschlossen.",
        "Reminder", "There are secrets left on the map.", "Auf der Karte gibt es noch Geheimnisse.",
        "Water", "We cannot dig in water.", "Im Wasser können wir nicht graben.",
        "Link", "That is a hint.", "Das ist ein Hinweis.",
        "Forced", "Not like that. Follow the hand.", "Nicht so. Folge der Hand.",
        "Flag", "flag_en", "flag_de",
    };

    // Called once from the global scene's builder, right after the Dialog is added.
    public static void Build(Transform screen)
    {
        // Steps by three, so the 39 strings give 13 terms, each stored for both languages under
        // Dialog/ plus its key, such as Dialog/Intro.
        for (int i = 0; i < Terms.Length; i += 3)
        {
            LocalizationManager.AddTerm("English", "Dialog/" + Terms[i], Terms[i + 1]);
            LocalizationManager.AddTerm("German", "Dialog/" + Terms[i], Terms[i + 2]);
        }
        var spots = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // Spot 0 stands at x = -300 and spot 1 at x = 300, both at y = -100; each is named
            // Spot plus the StageSpot name of its index.
            spots[i] = B.Obj("Spot" + (StageSpot)i, screen).transform;
            spots[i].position = new Vector3(i == 0 ? -300 : 300, -100, 0);
        }

        // The say dialog stays active (it registers on Awake); its Panel shows while a line is said.
        var say = B.Obj("SayDialog", screen, typeof(RectTransform));
        // SayLine finds the panel as the say dialog's first child, so Panel must be created before
        // any other child of SayDialog; the Beeps source that AudioContent.Writer adds later comes
        // after it.
        var panel = B.Obj("Panel", say.transform, typeof(RectTransform));
        panel.SetActive(false);
        var trails = new[] { B.Obj("LeftTail", panel.transform), B.Obj("RightTail", panel.transform) };
        Flag(panel.transform, "Dialog/Flag");
        var sayDialog = B.Set(say.AddComponent<CustomSayDialog>(), "leftBubbleTrail", trails[0], "rightBubbleTrail", trails[1]);
        sayDialog.nameText = B.Text(panel.transform, "");
        say.AddComponent<RegisterSayDialogToDialogService>();
        // The prefix matches the one the terms were added under above.
        B.Set(say.AddComponent<LocalizerDynamicSimple>(), "locaKeyPrefix", "Dialog/");
        var writer = say.AddComponent<WriterManipulated>();
        writer.targetText = B.Text(panel.transform, "");
        writer.writingSpeed = 120;
        AudioContent.Writer(say);

        var prefabs = B.PrefabHolder("DialogCharacters");
        // Mo takes the Left spot and Cap the Right; only Cap's wave data is kept, and Mo's is
        // discarded.
        Mo = Character(prefabs, "Mo", StageSpot.Left, spots, out MoTalk, out _);
        Cap = Character(prefabs, "Cap", StageSpot.Right, spots, out CapTalk, out CapWave);
        B.Set(screen.GetComponent<Dialog>(), "dialogCharacterPrefabs", new List<DialogCharacter> { Mo, Cap });
        // Flowcharts.Global reads Mo and Cap, so it has to run after both characters exist.
        Flowcharts.Global(screen.GetComponentInChildren<Flowchart>());
    }

    // The speaker's flag: an Image showing the sprite (flag_en or flag_de) that the term picks.
    public static LocalizerSpriteProvider Flag(Transform parent, string term)
    {
        var flag = B.Obj("Flag", parent, typeof(RectTransform), typeof(Image), typeof(Localize));
        var localize = flag.GetComponent<Localize>();
        localize.Term = term;
        // The two sprite names match the Flag term's English and German texts.
        foreach (var n in new[] { "flag_en", "flag_de" })
        {
            var s = B.BlankSprite();
            s.name = n;
            localize.TranslatedObjects.Add(s);
        }
        var sprites = flag.AddComponent<LocalizerSpriteProvider>();
        // Whatever sprite the provider reports is put on the flag's Image; the provider itself is
        // fed by the Localize event on the next line.
        B.Get<UnityEvent<Sprite>>(sprites, "spriteChange").AddListener(s => flag.GetComponent<Image>().sprite = s);
        localize.LocalizeEvent.AddListener(sprites.OnModifyLocalization);
        return sprites;
    }

    // A character prefab: bones with clips, a Fungus Character, the clip player, and its own
    // flowchart that walks it to its spot, faces it inwards and sends it off again.
    static DialogCharacter Character(Transform holder, string name, StageSpot spot, Transform[] spots, out CharacterClipPlayData talk, out CharacterClipPlayData wave)
    {
        var root = B.Obj(name, holder);
        // The prefab waits below the stage at y = -1000, the same point the Leave block moves it
        // back to.
        root.transform.position = new Vector3(0, -1000, 0);
        var bones = B.Add<BoneAnimation>("Bones", root.transform);
        bones.gameObject.AddComponent<SkinnedMeshRenderer>();
        // Each clip is 1 second long, and the third argument is true only for Idle.
        foreach (var c in new[] { "Idle", "Talk", "Wave" }) bones.AddClip(c, 1, c == "Idle");
        root.AddComponent<Animation>().clip = new AnimationClip { name = "Idle", length = 1, wrapMode = WrapMode.Loop };
        var player = B.Set(root.AddComponent<BoneAnimationCharacterClipPlayer>(), "boneAnimation", bones);
        root.AddComponent<Character>().nameText = name;
        var ch = B.Set(root.AddComponent<DialogCharacter>(), "charName", name, "defaultStageSpot", spot);
        talk = B.Set(ScriptableObject.CreateInstance<CharacterClipPlayData>(), "character", ch, "clip", new AnimationClip { name = "Talk" });
        wave = B.Set(ScriptableObject.CreateInstance<CharacterClipPlayData>(), "character", ch, "clip", new AnimationClip { name = "Wave" },
            "useCustomeCrossFadeTime", true);

        var f = B.Add<Flowchart>("Moves", root.transform);
        var t = root.transform;
        // There is one Enter block per spot: the character is set on the outer side of its spot,
        // flipped for spot 1, then moved onto the spot in 0.2 s. For spot 1, it starts at x = 800
        // flipped and ends at x = 300.
        for (int i = 0; i < 2; i++)
        {
            var off = new Vector3(i == 0 ? -800 : 800, -100, 0);
            Flowcharts.Block(f, "Enter" + (StageSpot)i, Flowcharts.On<EnterStageEventHandler>(f, "dialogCharacter", ch, "stageSpot", (StageSpot)i),
                Flowcharts.Cmd<SetPositionCommand>(f, "targetTransform", t, "toPosition", off),
                Flowcharts.Cmd<FlipCommand>(f, "targetTransform", t, "flipped", i == 1),
                Flowcharts.Cmd<MoveToCommand>(f, "targetTransform", t, "toTransform", spots[i], "time", 0.2f));
        }
        // Leave plays the default clip and starts the 0.2-second move down to the parking point
        // without waiting for it to finish.
        Flowcharts.Block(f, "Leave", Flowcharts.On<LeaveStageEventHandler>(f, "dialogCharacter", ch),
            Flowcharts.Cmd<PlayDefaultCharacterClipCommand>(f),
            Flowcharts.Cmd<MoveToCommand>(f, "targetTransform", t, "toPosition", new Vector3(0, -1000, 0), "time", 0.2f, "waitUntilFinished", false));
        var spotVar = f.gameObject.AddComponent<StringVariable>();
        spotVar.Key = "spot";
        // The adapter gets its own enter block, with an InputBlockingEventHandler, that plays the
        // wave clip. It also gets a leave block with no handler that unflips the character.
        var enter = Flowcharts.Block(f, "AdapterEnter", Flowcharts.On<InputBlockingEventHandler>(f),
            Flowcharts.Cmd<PlayCharacterClipCommand>(f, "characterClipPlayData", wave, "characterClipPlayer", player));
        var leave = Flowcharts.Block(f, "AdapterLeave", null, Flowcharts.Cmd<FlipCommand>(f, "targetTransform", t, "flipped", false));
        B.Set(root.AddComponent<DialogCharacterFlowChartAdapter>(), "flowChart", f, "enterBlock", enter, "leaveBlock", leave, "spotVariable", spotVar);
        root.AddComponent<StageEventWiring>();
        return ch;
    }
}

// The prefab's wiring of its stage events to the adapter, as the editor would have saved it
// (the engine stand-in's UnityEvents hold runtime listeners only, which a clone does not copy).
public class StageEventWiring : MonoBehaviour
{
    /// <summary>
    /// Runs on every instance, clones of the prefab included, so each copy wires its own stage
    /// events. The spot's value indexes the enter actions, and spots from 4 upward are ignored.
    /// </summary>
    void Awake()
    {
        var a = GetComponent<DialogCharacterFlowChartAdapter>();
        var c = GetComponent<DialogCharacter>();
        var enter = new UnityAction[] { a.EnterStageLeft, a.EnterStageRight, a.EnterStageBottom, a.EnterStageTop };
        B.Get<StageSpotEvent>(c, "stageEnterEvent").AddListener(s => { if ((int)s < enter.Length) enter[(int)s](); });
        B.Get<UnityEvent>(c, "stageLeaveEvent").AddListener(a.LeaveStage);
    }
}
