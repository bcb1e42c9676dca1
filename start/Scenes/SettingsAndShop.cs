using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renravio;
using Renravio.Services;
using Renravio.UI;
using Renravio.UI.Controllers;
using static MenuScreens;
using MT = Renravio.UI.Controllers.MessageController.MessageType;

// The shop's URLs and the message popups (init scene, beside the services), and the Settings screen
// (menu scene): volume sliders, reset and cheat buttons, the shop's buttons and a cutscene replay.
public static class SettingsAndShop
{
    public static void Init(GameObject services)
    {
        var shop = services.GetComponent<ShopService>();
        shop.fullVersionProductId = "full_version";
        shop.googleShopUrl = "market://details?id=com.example.game";
        shop.appleShopUrl = "itms-apps://itunes.apple.com/app/id000000000";
        shop.amazonShopUrl = "amzn://apps/android?p=com.example.game";
        shop.invalidShopUrl = "https://example.com/game";

        // One visual per message type, the Init ones fall back to the default message.
        var root = Build.Obj("Messages", services.transform, typeof(RectTransform));
        var box = Build.Obj("MessageBox", root.transform, typeof(RectTransform));
        var def = Build.Text(box.transform, "Connecting to the store ...").gameObject;
        foreach (var (type, text) in new[] { (MT.PurchasePending, "Purchasing ..."), (MT.PurchaseSuccess, "Thank you, the full version is yours."),
            (MT.PurchaseFailed, "The purchase failed."), (MT.RestorePending, "Restoring ..."), (MT.RestoreSuccess, "Your purchase is restored."),
            (MT.RestoreFailed, "The restore failed.") })
        {
            var v = Build.Add<MessageVisuals>(type.ToString(), box.transform);
            v.type = type;
            Build.Text(v.transform, text);
        }
        var mc = Build.Set(root.AddComponent<MessageController>(), "messageContainer", box, "defaultMessage", def, "popupDuration", 3f);
        Build.Set(services.GetComponent<UIService>(), "messageController", mc);
        // No renderer: prints the message shown, and when it hides.
        root.AddComponent<Watch>().state = () => box.activeSelf ? "message: " + Array.Find(box.GetComponentsInChildren<Text>(), t => t.gameObject.activeInHierarchy)?.text : "message hidden";
    }

    public static void Settings(Transform canvas)
    {
        var screen = Build.Screen(canvas, GameScreenEnum.Settings, "Main", "Settings");
        var t = screen.transform;
        var flow = canvas.gameObject.AddComponent<GameFlowConnector>();
        var sc = screen.AddComponent<SettingsController>();
        var audio = screen.AddComponent<AudioServiceConnector>();

        // Sliders from 0 to 10; the Up/Down buttons (with a click) stand in for dragging a handle.
        Slider Slider(string name, UnityAction apply)
        {
            var s = Build.Add<Slider>(name, t);
            s.maxValue = 10;
            s.wholeNumbers = true;
            s.onValueChanged.AddListener(v => apply());
            Button(t, name.Replace("Slider", "Down"), () => { s.value--; audio.Play("Click"); });
            Button(t, name.Replace("Slider", "Up"), () => { s.value++; audio.Play("Click"); });
            return s;
        }
        Build.Set(sc, "soundSlider", Slider("SoundSlider", sc.ApplySoundVolume), "musicSlider", Slider("MusicSlider", sc.ApplyMusicVolume));
        Button(t, "SettingsBack", () => { sc.WriteSettings(); flow.PopScreen("Settings"); });
        Button(t, "ResetSettings", sc.ResetSettings);
        Button(t, "ResetSavegame", sc.ResetSavegame);
        foreach (var m in typeof(SettingsController).GetMethods())
            if (m.Name.StartsWith("ApplyCheat") && m.GetParameters().Length == 0)
                Button(t, m.Name.Substring(5), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), sc, m));

        // The shop: rate always, purchase and restore go straight to the service (the full version
        // counts as bought, so the connector's own purchase and restore buttons would stay off);
        // restore not on the Android stores.
        var shop = screen.AddComponent<ShopServiceConnector>();
        shop.rateButton = Button(t, "Rate", shop.OpenShopUrl);
        Button(t, "Purchase", shop.StartPurchase);
        var restore = Button(t, "Restore", shop.StartRestore).gameObject;
        var full = Build.Text(t, "Full version").gameObject;
        shop.onGamePurchasedChanged.AddListener(full.SetActive);
        Build.Set(screen.AddComponent<PlatformObjectToggle>(), "objectsToToggle", new[] { new PlatformObjectToggle.Entry { gameObject = restore,
            hideOnPlatforms = new[] { ShopService.ShopPlatform.Google, ShopService.ShopPlatform.Amazon } } });
        CutsceneScene.Player(screen, audio);

        var menu = canvas.Find(GameScreenEnum.Menu.ToString());
        Button(menu, "OpenSettings", () => flow.PushScreen("Settings"));
    }
}

// Prints its state whenever it changes (the host has no renderer).
public class Watch : MonoBehaviour
{
    public Func<string> state;
    string last;

    void LateUpdate()
    {
        var s = state();
        if (last != null && s != last) Console.WriteLine(s);
        last = s;
    }
}
