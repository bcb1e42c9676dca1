using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Renravio;
using Renravio.Dialogs;
using Renravio.Map;
using Renravio.UI;

// UI parts the game's screens hold beside their content: the main camera letterboxed to 16:9 and the
// debug screen (init scene); the dialog characters drawn in front (global scene); on the map a drag
// listener on the scroll view and a flag that shows once level 1 is finished.
public static class UiParts
{
    // An inactive object gets its fields before Awake, as a loaded scene's objects have them.
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    public static void Init()
    {
        var cam = Build.Obj("MainCamera", null, typeof(Camera));
        cam.tag = "MainCamera";
        Build.Set(cam.AddComponent<CameraUISetup>(), "targetAspectRatio", 16 / 9f);
        var text = Build.Text(null, "");
        var debug = Off(text.gameObject);
        debug.name = "DebugScreen";
        Build.Set(debug.AddComponent<DebugScreen>(), "text", text);
        debug.AddComponent<DontDestroyOnLeaveLvl>();
        debug.SetActive(true);
    }

    public static void DialogSorting(GameObject screen)
    {
        foreach (var c in Build.Get<List<DialogCharacter>>(screen.GetComponent<Dialog>(), "dialogCharacterPrefabs"))
            Build.Set(c.gameObject.AddComponent<ForceSortingLayer>(), "recursive", true, "applyToRenderer", true,
                "settings", new ForceSortingLayer.Settings { changeOrder = true, order = 10 });
    }

    public static void Map(GameObject screen, ScrollRect scroll, OverviewMapScript map)
    {
        scroll.gameObject.AddComponent<DragEventListener>().onEndDrag.AddListener(map.ScrollingContentUpdate);
        var decor = Off(Build.Obj("Decorations", screen.transform, typeof(RectTransform)));
        var flag = Build.Obj("Level1Flag", decor.transform, typeof(RectTransform));
        Build.Text(flag.transform, "flag: first treasure found");
        decor.AddComponent<ProgressionTriggers>().triggers = new[] { new ProgressionTriggers.Trigger { levelId = 1, activate = flag } };
        decor.SetActive(true);
    }
}
