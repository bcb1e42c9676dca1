// Stand-in for Unity: SceneManagement (Scene, SceneManager, LoadSceneMode). Scene content comes from
// builders the host registers with SceneManager.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData { internal string name; internal int h; }

    public struct Scene
    {
        internal SceneData d;
        internal Scene(SceneData d) { this.d = d; }
        public int handle => d?.h ?? 0;
        public string name => d?.name;
        public bool isLoaded => SceneManager.Loaded(d);
        public bool IsValid() => SceneManager.Loaded(d);
        public GameObject[] GetRootGameObjects() => IsValid() ? SceneManager.Roots(d).ToArray() : new GameObject[0];
        public static bool operator ==(Scene lhs, Scene rhs) => lhs.handle == rhs.handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.handle != rhs.handle;
        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static int nh;
        static SceneData act = New(""), bld, dd;

        static SceneData New(string n) { var d = new SceneData { name = n, h = ++nh }; loaded.Add(d); return d; }
        internal static SceneData Cur => bld ?? act;
        internal static SceneData Ddol => dd ??= new SceneData { name = "DontDestroyOnLoad", h = ++nh };
        internal static bool Loaded(SceneData d) => d != null && (d == dd || loaded.Contains(d));
        internal static List<GameObject> Roots(SceneData d)
        {
            var l = new List<GameObject>();
            foreach (var o in Eng.all) if (o is GameObject g && !g.dead && (object)g.tr.p == null && g.sc == d) l.Add(g);
            return l;
        }
        internal static void Clear() { loaded.Clear(); builders.Clear(); bld = dd = null; act = New(""); }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene(act);
        public static Scene GetSceneByName(string name) => new Scene(loaded.Find(d => d.name == name));

        public static void LoadScene(string sceneName) => Load(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Load(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { act = () => Load(sceneName, mode) };
            Eng.ops.Add(op);
            return op;
        }

        public static bool UnloadScene(string sceneName)
        {
            var d = loaded.Find(x => x.name == sceneName);
            if (d == null || loaded.Count < 2) return false;
            Drop(d);
            return true;
        }

        static void Drop(SceneData d)
        {
            foreach (var g in Roots(d)) Eng.Kill(g);
            loaded.Remove(d);
            if (act == d) act = loaded[0];
        }

        /// <summary>
        /// The scene is built at once, inside the LoadScene call, whereas Unity's LoadScene
        /// finishes on the next frame.
        /// </summary>
        static void Load(string n, LoadSceneMode mode)
        {
            var d = New(n);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var o in loaded.ToArray()) if (o != d) Drop(o);
                act = d;
            }
            // A name with no registered builder still loads here as an empty scene, whereas Unity
            // logs an error for a scene missing from the build and loads nothing.
            if (!builders.TryGetValue(n, out var build)) Debug.Log("Scene '" + n + "' has no registered content; it loads empty.");
            var prev = bld;
            bld = d;
            Eng.sus++;
            try { build?.Invoke(); }
            finally { bld = prev; Eng.Resume(); }
        }
    }
}
