/*
 * Registers a builder for the "Menu" scene that makes a canvas, then adds the Menu screen with a
 * translated title, the Settings screen, the menu's buttons and the flowcharts, in that order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Services;

// The menu scene: the Menu screen.
public static class MenuScene
{
    public const string Name = "Menu";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static void BuildScene()
    {
        var canvas = Build.Obj("MenuCanvas", null, typeof(RectTransform)).transform;
        Build.Screen(canvas, GameScreenEnum.Menu, "Main", ServiceLocator.Instance.GetService<LocalizationService>().Translate("Menu/Title"));
        // Adds the canvas's GameFlowConnector, which MenuScreens.Menu reads but does not create.
        SettingsAndShop.Settings(canvas);
        MenuScreens.Menu(canvas);
        Flowcharts.Monkeys(canvas);
    }
}
