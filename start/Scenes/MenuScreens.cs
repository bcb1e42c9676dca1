using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renravio;
using Renravio.Services;
using Renravio.UI.Controllers;

// Menu flows: Play enters the map; Settings replays the intro and the credits (the Credits screen
// scrolls its text, then ends EndPlayCredits); the Rate screen; the level's quit popup (LevelCanceled);
// the back key on the menu (quits), settings, the popup and the map.
public static class MenuScreens
{
    public static Button Button(Transform parent, string name, UnityAction onClick)
    {
        var b = Build.Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    // The back key pushes the screen's button (or quits) while the screen is on top of its group.
    public static void BackKey(GameObject screen, Button button, bool quit) =>
        Build.Set(screen.AddComponent<OnBackKeyEvent>(), "pushButton", button, "quitApplication", quit, "requiredTopLevelGameScreen", screen.GetComponent<GameScreen>());

    // Menu scene, after its Menu and Settings screens.
    public static void Menu(Transform canvas)
    {
        var flow = canvas.GetComponent<GameFlowConnector>();
        var menu = canvas.Find(GameScreenEnum.Menu.ToString()).gameObject;
        Button(menu.transform, "Play", () => flow.Begin("MapEnter"));
        BackKey(menu, null, true);

        var settings = canvas.Find(GameScreenEnum.Settings.ToString());
        Button(settings, "ReplayIntro", () => flow.Begin("ReplayIntro"));
        Button(settings, "ReplayCredits", () => flow.Begin("ReplayCredits"));
        // Back always lands on the menu: after ReplayIntro the settings screen is the only one pushed.
        var back = settings.Find("SettingsBack").GetComponent<Button>();
        back.onClick.AddListener(() => flow.ShowSingleScreen("Menu"));
        BackKey(settings.gameObject, back, false);

        var credits = Build.Screen(canvas, GameScreenEnum.Credits, "Main");
        var text = Build.Text(credits.transform, "Credits: drawn, coded and tested by the team");
        text.rectTransform.sizeDelta = new Vector2(600, 1000);
        var cc = Build.Set(credits.AddComponent<CreditsController>(), "textTransform", text.rectTransform, "screenTransform", credits.transform, "animationTime", 3f);
        Build.Get<UnityEvent>(cc, "onScrollingFinished").AddListener(() => flow.Invoke("EndPlayCredits.Done"));

        var rate = Build.Screen(canvas, GameScreenEnum.Rate, "Main", "Rate the game?");
        Button(rate.transform, "RateLater", () => flow.PopScreen("Rate"));
    }

    // Level frame, after its screens: the level's quit button asks in a popup, yes cancels the level.
    public static void LevelQuit(Transform canvas)
    {
        var flow = canvas.gameObject.AddComponent<GameFlowConnector>();
        Button(canvas.Find(GameScreenEnum.Level.ToString()), "QuitLevel", () => flow.PushScreen("Popup"));
        var popup = Build.Screen(canvas, GameScreenEnum.Popup, "Main", "Back to the map?");
        Button(popup.transform, "QuitYes", () => flow.Begin("LevelCanceled"));
        BackKey(popup, Button(popup.transform, "QuitNo", () => flow.PopScreen("Popup")), false);
    }
}
