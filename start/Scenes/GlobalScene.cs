/*
 * Builds the global scene in code. Register hands BuildScene to SceneManager under the name
 * Global. BuildScene makes one canvas root that carries the EventSystem and the GameFlowConnector,
 * then hangs every screen and the blocker under it. The three screen groups are made before any
 * screen, and the group names passed to Build.Screen must match those three strings. The launch
 * button's listener captures the root's connector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Dialogs;
using Renravio.Services;
using Renravio.UI;
using Renravio.UI.Controllers;

// The global scene: event system, GameFlowConnector, the screen groups, the loading and launch
// screens, the dialog stage with the global flowchart, and the input blocker in front of all.
public static class GlobalScene
{
    public const string Name = "Global";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static void BuildScene()
    {
        var root = Build.Obj("GlobalCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(EventSystem), typeof(GameFlowConnector));
        var r = root.transform;
        var flow = root.GetComponent<GameFlowConnector>();
        // LocalizationService must already be registered here. InitScene registers each service
        // with the ServiceLocator as soon as its own initialisation finishes.
        var loc = ServiceLocator.Instance.GetService<LocalizationService>();
        foreach (var group in new[] { "Main", "Overlay", "Top" }) Build.Obj(group, r, typeof(RectTransform), typeof(GameScreenGroup));

        var loading = Build.Screen(r, GameScreenEnum.Loading, "Top", loc.Translate("Loading/Text"));
        var anim = loading.AddComponent<Animator>();
        anim.AddState("Invisible", 1);
        anim.AddState("Visible", 1);
        anim.AddTransition(null, "Visible", "Show");
        anim.AddTransition(null, "Invisible", "Hide");
        // The trigger and state names given to the controller must match the ones just added to
        // the animator.
        Build.Set(loading.AddComponent<LoadingScreenController>(), "animator", anim, "showTrigger", "Show", "showTime", 0.25f,
            "hideTrigger", "Hide", "hideTime", 0.25f, "invisibleState", "Invisible", "visibleState", "Visible");

        // A tap anywhere on the launch screen ends WaitPlayLaunch.
        var launch = Build.Screen(r, GameScreenEnum.Launch, "Main", loc.Translate("Launch/Tap"));
        launch.AddComponent<Button>().onClick.AddListener(() => flow.Invoke("WaitPlayLaunch.Done"));

        var dialog = Build.Screen(r, GameScreenEnum.Dialog, "Overlay");
        Build.Add<Flowchart>("GlobalFlowchart", dialog.transform);
        dialog.AddComponent<Dialog>();
        DialogStage.Build(dialog.transform);
        UiParts.DialogSorting(dialog);

        // The blocker is made last, so it is the canvas's last sibling and is drawn over the rest
        // and hit before them. The 1e5 size covers any screen.
        var blocker = Build.Obj("InputBlocker", r, typeof(RectTransform), typeof(Image), typeof(InputBlocker));
        ((RectTransform)blocker.transform).sizeDelta = new Vector2(1e5f, 1e5f);
    }
}
