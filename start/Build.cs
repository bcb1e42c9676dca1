using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Renravio;
using Renravio.Services;

// Helpers for building scene objects in code, as the editor would have set them up.
public static class Build
{
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static FieldInfo Field(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, F) is FieldInfo f) return f;
        throw new MissingFieldException(o.GetType().Name, name);
    }

    // Sets serialized fields by name (private ones too): Set(o, "a", 1, "b", x).
    public static T Set<T>(T o, params object[] nameValues)
    {
        for (int i = 0; i < nameValues.Length; i += 2) Field(o, (string)nameValues[i]).SetValue(o, nameValues[i + 1]);
        return o;
    }

    public static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

    // A GameObject with components (RectTransform among them makes a UI object) under a parent.
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent) g.transform.SetParent(parent, false);
        return g;
    }

    public static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    // An EventTrigger entry, as the inspector would add one.
    public static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> a)
    {
        var e = new EventTrigger.Entry { eventID = id };
        e.callback.AddListener(a);
        trigger.triggers.Add(e);
    }

    // The first active component T on an object of that name.
    public static T Named<T>(string name) where T : Component => Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);

    public static Sprite BlankSprite() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

    public static AudioClip Silence(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    // An inactive root: objects under it are prefabs (Instantiate gives active clones).
    public static Transform PrefabHolder(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g.transform;
    }

    public static Text Text(Transform parent, string text)
    {
        var t = Obj("Text", parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    // A screen for GameScreenService: named after its GameScreenEnum entry, in a GameScreenGroup.
    public static GameObject Screen(Transform parent, GameScreenEnum screen, string group, string text = null)
    {
        var g = Obj(screen.ToString(), parent, typeof(RectTransform), typeof(GameScreen));
        Set(g.GetComponent<GameScreen>(), "groupName", group);
        if (text != null) Text(g.transform, text);
        return g;
    }
}
