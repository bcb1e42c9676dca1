using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Renravio.Levels;
using B = Build;
using Act = Renravio.Levels.ForcedActions.Action;

// What each level holds for playing it, in grid units: its instruction, the item in its treasure,
// preset and help drawings between anchor points. Level 1 is the tutorial (forced actions with their
// animator: scroll the instructions halfway, open the menu on A, a segment A-B, erazer on, menu
// off, erase it, erazer off; a TutorialErazerMarker); level 2 is free,
// with a bottle to pick up (it unlocks the secret level 3); level 3 has one instruction block and the help screen disabled.
public static class LevelPlay
{
    // Grid points: the tutorial's A and B, the bottle, the treasure at (5 + id, 4) as the level scenes place it.
    static readonly (int x, int y) A = (4, 3), B2 = (10, 6), Bottle = (12, 7);
    static readonly string[] TutorialSteps = { "Scroll", "Menu", "Segment", "Erazer", "MenuOff", "Erase", "ErazerOff" };

    static readonly Dictionary<string, string> Terms = new Dictionary<string, string>
    {
        { "Instructions/Tutorial1", "Scroll down to read on. Then tap the flag and draw a line to the palm." },
        { "Instructions/Tutorial2", "Erase it again, then dig on the island. <a name=\"hint\">Hint?</a>" },
        { "Instructions/Free1", "The treasure lies below the line." },
        { "Instructions/Free2", "Where the circle meets the line, dig." },
        { "Instructions/Secret1", "The bottle's message: no help here, find the treasure on your own." },
        { "Item/MapPiece/Title", "Map piece" }, { "Item/MapPiece/Text", "A piece of the map." },
        { "Item/Bottle/Title", "Bottle" }, { "Item/Bottle/Text", "A message in a bottle." },
    };

    static GameObject P(Transform root, int x, int y)
    {
        var name = "P" + x + "_" + y;
        var t = root.Find(name);
        if (t) return t.gameObject;
        var g = B.Obj(name, root);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static LevelDrawings Drawings(Transform root, params (LevelDrawings.Type type, int x0, int y0, int x1, int y1)[] shapes)
    {
        var d = new LevelDrawings { entries = new LevelDrawings.Entry[shapes.Length] };
        for (int i = 0; i < shapes.Length; i++)
        {
            var s = shapes[i];
            d.entries[i] = new LevelDrawings.Entry { type = s.type, fromPoint = P(root, s.x0, s.y0), toPoint = P(root, s.x1, s.y1) };
        }
        return d;
    }

    static Item Item(GameObject g, string key, int bottle = -1) => B.Set(g.AddComponent<Item>(), "title", "Item/" + key + "/Title",
        "description", "Item/" + key + "/Text", "itemName", key, "showPopup", true, "unlockedBottleId", bottle, "sprite", B.BlankSprite());

    static LevelInstruction Instruction(params string[] keys) =>
        B.Set(ScriptableObject.CreateInstance<LevelInstruction>(), "instructionBlocks", new List<string>(keys));

    public static void Build(int id, Level level)
    {
        foreach (var term in Terms) LocalizationManager.AddTerm("English", term.Key, term.Value);
        var root = level.transform;
        if (id < 3) B.Set(level, "instruction", id == 1 ? Instruction("Tutorial1", "Tutorial2") : Instruction("Free1", "Free2"),
            "itemInTreasure", Item(B.Obj("MapPiece", root), "MapPiece"));
        if (id == 1)
        {
            level.helpScreenDrawings = Drawings(root, (LevelDrawings.Type.LineSegment, A.x, A.y, 8, 5));
            var anim = B.Add<Animator>("TutorialHand", root);
            anim.AddState("TutorialStart", 1);
            anim.AddState("TutorialEnd", 1);
            foreach (var step in TutorialSteps) anim.AddTransition(null, step, step);
            var f = level.forcedActions;
            f.animator = anim;
            f.animatorStartState = "TutorialStart";
            f.animatorEndState = "TutorialEnd";
            GameObject a = P(root, A.x, A.y), b = P(root, B2.x, B2.y);
            var actions = new[] { Act.ScrollText, Act.ToggleMenuOn, Act.LineSegment, Act.BeginErazer, Act.ToggleMenuOff, Act.UseErazer, Act.EndErazer };
            f.entries = new ForcedActions.Entry[actions.Length];
            for (int i = 0; i < actions.Length; i++)
                f.entries[i] = new ForcedActions.Entry { actionName = TutorialSteps[i], action = actions[i], animationTrigger = TutorialSteps[i], shapesToEraze = 1,
                    scrollPosToReach = 0.5f, fromPoint = i == 1 || i == 2 ? a : null, toPoint = i == 2 ? b : null };
            B.Add<TutorialErazerMarker>("ErazerMarker", root);
        }
        else if (id == 2)
        {
            level.drawings = Drawings(root, (LevelDrawings.Type.LineSegment, 4, 6, 10, 6));
            level.helpScreenDrawings = Drawings(root, (LevelDrawings.Type.Circle, 7, 6, 7, 4), (LevelDrawings.Type.Line, 7, 6, 7, 4));
            var bottle = P(root, Bottle.x, Bottle.y);
            bottle.AddComponent<CircleCollider2D>().radius = 0.5f;
            B.Set(bottle.AddComponent<PickupItem>(), "item", Item(bottle, "Bottle", 1));
        }
        else
        {
            B.Set(level, "instruction", Instruction("Secret1"));
            level.disableHelpScreen = true;
        }
    }
}
