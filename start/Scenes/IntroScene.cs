/*
 * Builds the intro scene in code. It makes one canvas with the Intro screen, a bone animation
 * child holding a single Intro clip, and an IntroController pointed at that animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmoothMoves;
using Renravio;
using Renravio.UI.Controllers;

// The intro scene: the Intro screen whose IntroController plays the intro bone animation to its end.
public static class IntroScene
{
    public const string Name = "Intro";

    public static void Register() => SceneManager.RegisterScene(Name, BuildScene);

    static void BuildScene()
    {
        var canvas = Build.Obj("IntroCanvas", null, typeof(RectTransform)).transform;
        var intro = Build.Screen(canvas, GameScreenEnum.Intro, "Main");
        var anim = Build.Add<BoneAnimation>("IntroAnimation", intro.transform);
        anim.AddClip("Intro", 3);
        // The clip name used in both triggers and in animationName must match the clip added
        // above. The waves sound is timed before the voice.
        AudioContent.Triggers(anim, ("Intro", 0.1f, "IntroWaves"), ("Intro", 1f, "IntroVoice"));
        Build.Set(intro.AddComponent<IntroController>(), "introObject", anim.gameObject, "boneAnimation", anim, "animationName", "Intro",
            "forcedAnimationStop", false);
    }
}
