using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using SmoothMoves;
using Renravio.Intro;
using Renravio.Services;
using Renravio.UI;

// The cutscene scene: a camera root that FinalizeLoad switches off, and the CutsceneContent root
// with its bone animation, whose user triggers play the IntroSounds sources by clip name.
public static class CutsceneScene
{
    public const string Name = "Cutscene";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static void BuildScene()
    {
        Build.Obj("CutsceneCamera", null);
        var root = Build.Obj("CutsceneContent", null, typeof(CutsceneContent));
        var anim = Build.Add<BoneAnimation>("CutsceneAnimation", root.transform);
        anim.AddClip("Cutscene", 4);
        anim.AddUserTrigger("Cutscene", 0.5f, "Gulls");
        anim.AddUserTrigger("Cutscene", 2f, "Splash");
        anim.gameObject.AddComponent<IntroSoundsPlayer>();
        var sounds = Build.Add<IntroSounds>("CutsceneSounds", root.transform);
        foreach (var clip in new[] { Build.Silence("Gulls", 3), Build.Silence("Splash", 1) }) Build.Add<AudioSource>(clip.name, sounds.transform).clip = clip;
    }

    // A CutscenePlayer wired as the editor would: load, then finalise, then play, and unload once
    // the animation stopped (at its end or by the Stop button, shown while it plays); the music
    // pauses meanwhile.
    public static void Player(GameObject host, AudioServiceConnector audio)
    {
        var p = Build.Set(host.AddComponent<CutscenePlayer>(), "sceneName", Name, "animationCheckInterval", 0.25f, "sceneCheckInterval", 0.1f);
        var stop = MenuScreens.Button(host.transform, "StopCutscene", p.Stop);
        stop.gameObject.SetActive(false);
        MenuScreens.Button(host.transform, "PlayCutscene", p.Load);
        void On(string ev, string say, UnityAction call)
        {
            var e = Build.Get<UnityEvent>(p, ev);
            e.AddListener(() => Console.WriteLine("cutscene " + say));
            e.AddListener(call);
        }
        On("onLoadingFinished", "loaded", p.FinalizeLoad);
        On("onLoadingFinalized", "plays", () => { stop.gameObject.SetActive(true); audio.StopLayer("Music"); p.Play(); });
        On("onAnimationStopped", "stopped", () => { stop.gameObject.SetActive(false); p.Unload(); audio.Fade("MenuMusic"); });
        On("onLoadingFailed", "failed", () => { });
    }
}
