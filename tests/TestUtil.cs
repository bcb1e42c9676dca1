using System;
using System.IO;
using GarsaZo.ServiceLoader;
using Renravio;
using Renravio.Services;
using UnityEngine;
using Xunit;

// Each test starts from an empty engine world, an empty ServiceLocator and its own save folder (Dir).
public abstract class World
{
    protected static string Dir;

    protected World()
    {
        GameHost.Fresh();
        Dir = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Dir);
    }

    public static T Svc<T>() where T : INeedInitService => ServiceLocator.Instance.GetService<T>();
    public static bool Shown(GameScreenEnum s) => Svc<GameScreenService>()[s]?.IsScreenEnabled == true;
    public static void Run(params string[] lines) { foreach (var l in lines) Assert.True(GameHost.Execute(l), l); }

    // The start booted and its first seconds run; Menu: past a first start (which only saves that
    // it happened), the menu after the launch screen, then the lines.
    public static void Boot() { GameHost.Boot(); Run("wait 3"); }
    public static void Menu(params string[] lines) { Boot(); Boot(); Run("click Launch", "wait 1"); Run(lines); }

    // A UI object (with a component T) under parent; an inactive object.
    public static GameObject Ui(string name, Transform parent = null) => Build.Obj(name, parent, typeof(RectTransform));
    public static T Ui<T>(string name, Transform parent = null) where T : Component => Ui(name, parent).AddComponent<T>();
    public static GameObject Off(string name) => Build.PrefabHolder(name).gameObject;
}
