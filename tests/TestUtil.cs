using System;
using System.IO;
using System.Reflection;
using GarsaZo.ServiceLoader;
using UnityEngine;

namespace CoreTests
{
    // Each test starts from an empty engine world, an empty ServiceLocator and its own save folder.
    public abstract class World
    {
        protected readonly string Dir = Directory.CreateTempSubdirectory().FullName;

        protected World()
        {
            EngineLoop.Reset();
            typeof(ServiceLocator).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Dir);
        }

        // Sets serialized fields by name (private ones too), as a scene would: Set(o, "a", 1, "b", x).
        public static T Set<T>(T o, params object[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2) Field(o, (string)nameValues[i]).SetValue(o, nameValues[i + 1]);
            return o;
        }

        public static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

        static FieldInfo Field(object o, string name)
        {
            for (var t = o.GetType(); ; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
        }

        // A UI object with component T under parent.
        public static T Ui<T>(string name, Transform parent = null) where T : Component
        {
            var g = new GameObject(name, typeof(RectTransform));
            if (parent) g.transform.SetParent(parent, false);
            return g.AddComponent<T>();
        }
    }
}
