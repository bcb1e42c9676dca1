// Stand-in for Unity: the player loop (EngineLoop host API), Time, and the engine's internal
// object registry, message dispatch, lifecycle, destruction, cloning and serializer defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float time => (float)t;
        /// <summary>
        /// This is always the fixed FrameStep times timeScale, whereas Unity measures each frame's
        /// real duration, so code that depends on frame rate sees a steady step here.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameStep * timeScale;
        public static float unscaledTime => (float)ut;
        public static float unscaledDeltaTime => EngineLoop.FrameStep;
        /// <summary>
        /// This moves only when the loop steps a frame, by FrameStep each time, not with the wall
        /// clock as Unity's does, so work done inside one frame never advances it.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => EngineLoop.FrameCount;
    }

    public static class EngineLoop
    {
        public static float FrameStep = 1f / 60f;
        public static int FrameCount;
        public static bool QuitRequested;

        public static void Frame()
        {
            FrameCount++;
            foreach (var op in Eng.ops.ToArray()) op.Tick();
            Eng.Starts();
            Eng.Mouse();
            Eng.Each(Eng.Update);
            Eng.Cos(1);
            Eng.Each(Eng.LateUpdate);
            Eng.Cos(2);
            Eng.Reap();
            Time.ut += FrameStep;
            Time.t += FrameStep * Time.timeScale;
        }

        public static void RunFor(float seconds)
        {
            double end = Time.ut + seconds - 1e-6;
            while (Time.ut < end && !QuitRequested) Frame();
        }

        public static void Reset()
        {
            foreach (var o in Eng.all.ToArray())
                if (!o.dead && (o is GameObject g ? (object)g.tr.p == null : !(o is Component))) Eng.Kill(o);
            foreach (var o in Eng.all) o.dead = true;
            Eng.all.Clear(); Eng.comps.Clear(); Eng.startQ.Clear(); Eng.cos.Clear();
            Eng.pend.Clear(); Eng.ops.Clear(); Eng.woke.Clear(); Eng.sus = 0; Eng.hover = null;
            SceneManager.Clear();
            Time.t = Time.ut = 0; Time.timeScale = 1f; FrameStep = 1f / 60f; FrameCount = 0; QuitRequested = false;
            Input.Clear(); Screen.width = 1920; Screen.height = 1080; Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    internal static class Eng
    {
        internal static readonly List<Object> all = new List<Object>();
        internal static readonly List<Component> comps = new List<Component>(), startQ = new List<Component>();
        internal static readonly List<Coroutine> cos = new List<Coroutine>();
        internal static readonly List<(Object o, double t)> pend = new List<(Object, double)>();
        internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
        internal static readonly List<GameObject> woke = new List<GameObject>();
        internal static int sus, tick, phase;
        internal static readonly Assembly Unity = typeof(Object).Assembly;

        // Messages, found by name on the type or its bases whatever their access level.
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6,
            OnApplicationQuit = 7, ChildrenChanged = 8, OnMouseEnter = 9, OnMouseExit = 10, OnMouseDown = 11;
        static readonly string[] msgNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy",
            "OnApplicationQuit", "OnTransformChildrenChanged", "OnMouseEnter", "OnMouseExit", "OnMouseDown" };
        static readonly Dictionary<Type, MethodInfo[]> msgs = new Dictionary<Type, MethodInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Send(Object o, int m)
        {
            var t = o.GetType();
            if (!msgs.TryGetValue(t, out var a))
            {
                msgs[t] = a = new MethodInfo[msgNames.Length];
                for (int i = 0; i < a.Length; i++)
                    for (var b = t; b != null && a[i] == null && b != typeof(Object); b = b.BaseType)
                        a[i] = b.GetMethod(msgNames[i], All, null, Type.EmptyTypes, null);
            }
            if (a[m] == null) return;
            try
            {
                if (a[m].Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e && o is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e, o); }
        }

        // Lifecycle: brings components to the state their object's activity and enabled flag ask for.
        internal static void Sync(GameObject g) { if (sus > 0) woke.Add(g); else Tree(g.tr); }
        internal static void Sync(Component c) { if (sus > 0) woke.Add(c.go); else Comp(c); }

        internal static void Tree(Transform t)
        {
            var g = t.go;
            if (g.dead) return;
            foreach (var c in g.comps.ToArray()) Comp(c);
            if (!g.activeInHierarchy && cos.Count > 0)
                foreach (var c in cos.ToArray()) if ((object)c.mb.go == g) c.Stop();
            foreach (var ch in t.ch.ToArray()) Tree(ch);
        }

        internal static void Comp(Component c)
        {
            if (c.dead || c is Transform) return;
            var g = c.go;
            if (!c.awoken && g.activeInHierarchy) { c.awoken = true; Send(c, Awake); }
            bool want = !c.dying && g.activeInHierarchy && (!(c is Behaviour b) || b.en);
            if (want && !c.live)
            {
                c.live = true;
                Send(c, OnEnable);
                if (!c.started && !c.queued) { c.queued = true; startQ.Add(c); }
            }
            else if (!want && c.live) { c.live = false; Send(c, OnDisable); }
        }

        internal static void Resume()
        {
            if (--sus > 0) return;
            var w = woke.ToArray(); woke.Clear();
            var set = new HashSet<GameObject>(w);
            foreach (var g in w)
                if (!g.dead && ((object)g.tr.p == null || !set.Contains(g.tr.p.go))) Tree(g.tr);
        }

        internal static void Starts()
        {
            while (startQ.Count > 0)
            {
                var q = startQ.ToArray(); startQ.Clear();
                foreach (var c in q)
                {
                    c.queued = false;
                    if (!c.dead && c.live && !c.started) { c.started = true; Send(c, Start); }
                }
            }
        }

        internal static void Each(int m)
        {
            foreach (var c in comps.ToArray()) if (c.started && c.live && !c.dead) Send(c, m);
        }

        internal static void Cos(int p)
        {
            tick++; phase = p;
            foreach (var c in cos.ToArray()) if (c.Ready()) c.Run();
            phase = 0;
        }

        internal static void Reap()
        {
            for (List<(Object o, double t)> due; (due = pend.FindAll(p => p.t <= Time.t + 1e-9)).Count > 0;)
            {
                pend.RemoveAll(p => p.t <= Time.t + 1e-9);
                foreach (var p in due) Kill(p.o);
            }
            all.RemoveAll(o => o.dead);
            comps.RemoveAll(c => c.dead);
        }

        internal static void Msg(GameObject g, int m)
        {
            if (sus == 0 && g.activeInHierarchy)
                foreach (var c in g.comps.ToArray()) if (c.awoken && !c.dead) Send(c, m);
        }

        // OnMouseEnter/Exit/Down go to the object of the first collider under the host's mouse.
        internal static GameObject hover;
        /// <summary>
        /// Unity picks the receiver by casting a ray from the camera through the mouse; this stub
        /// tests the host-set point against 2D colliders only, with no camera, and of the mouse
        /// messages sends just enter, exit and down, never OnMouseOver, OnMouseUp or OnMouseDrag.
        /// </summary>
        internal static void Mouse()
        {
            if (Input.mouse == null) return;
            var a = Physics2D.OverlapPointAll(Input.mouse.Value);
            var h = a.Length > 0 ? a[0].gameObject : null;
            if (h != hover) { if (hover) Msg(hover, OnMouseExit); hover = h; if (h) Msg(h, OnMouseEnter); }
            if (h && Input.GetKeyDown(KeyCode.Mouse0)) Msg(h, OnMouseDown);
        }

        static void Collect(Transform t, List<GameObject> l) { l.Add(t.go); foreach (var c in t.ch) Collect(c, l); }

        internal static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is GameObject g)
            {
                var l = new List<GameObject>();
                Collect(g.tr, l);
                foreach (var x in l) x.dying = true;
                Tree(g.tr);
                foreach (var x in l)
                    foreach (var c in x.comps.ToArray())
                        if (c.awoken && !c.dead) { c.awoken = false; Send(c, OnDestroy); }
                foreach (var x in l) { foreach (var c in x.comps) c.dead = true; x.dead = true; }
                var p = g.tr.p;
                if ((object)p != null) { p.ch.Remove(g.tr); g.tr.p = null; if (!p.go.dying) Msg(p.go, ChildrenChanged); }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                c.dying = true;
                Comp(c);
                if (c.awoken) { c.awoken = false; Send(c, OnDestroy); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.go.comps.Remove(c);
                c.dead = true;
            }
            else
            {
                if (o.live) { o.live = false; Send(o, OnDisable); }
                if (o.awoken) { o.awoken = false; Send(o, OnDestroy); }
                o.dead = true;
            }
        }

        internal static IEnumerable<Object> Found(Type t)
        {
            for (int i = 0; i < all.Count; i++)
            {
                var o = all[i];
                if (o.dead || !t.IsInstanceOfType(o)) continue;
                var g = o as GameObject;
                if (o is Component c) g = c.go;
                if ((object)g == null ? !(o is Component) : g.activeInHierarchy) yield return o;
            }
        }

        // Instantiate: copies the tree, then the serialized fields with references into the tree remapped.
        internal static Object Clone(Object o, Transform parent, bool world)
        {
            var map = new Dictionary<Object, Object>();
            if (o is ScriptableObject)
            {
                var n = (ScriptableObject)Activator.CreateInstance(o.GetType(), true);
                n.nm = o.nm + "(Clone)";
                map[o] = n;
                CopyFields(o, n, map, true, 0);
                Fill(n, true, 0);
                ScriptableObject.Wake(n);
                return n;
            }
            var src = o as GameObject ?? ((Component)o).go;
            sus++;
            var root = Dup(src.tr, map);
            root.go.nm = src.nm + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) { CopyFields(kv.Key, kv.Value, map, true, 0); Fill(kv.Value, true, 0); }
            if ((object)parent != null)
            {
                root.p = parent; parent.ch.Add(root);
                if (world) { root.position = src.tr.position; root.rotation = src.tr.rotation; }
            }
            else { root.position = src.tr.position; root.rotation = src.tr.rotation; }
            Resume();
            if ((object)parent != null) Msg(parent.go, ChildrenChanged);
            return map[o];
        }

        static Transform Dup(Transform t, Dictionary<Object, Object> map)
        {
            var s = t.go;
            var g = new GameObject(s.nm, t is RectTransform) { self = s.self, tg = s.tg, layer = s.layer };
            var nt = g.tr;
            nt.CopyFrom(t);
            map[s] = g; map[t] = nt;
            foreach (var c in s.comps)
                if (!(c is Transform))
                {
                    var n = g.Make(c.GetType());
                    if (c is Behaviour b) ((Behaviour)n).en = b.en;
                    map[c] = n;
                }
            foreach (var ch in t.ch) { var d = Dup(ch, map); d.p = nt; nt.ch.Add(d); }
            return nt;
        }

        static object Val(object v, Dictionary<Object, Object> map, int d)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var t = v.GetType();
            if (Leaf(t)) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Val(a.GetValue(i), map, d), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Val(x, map, d));
                return n;
            }
            // Past this depth, the nested object is shared by reference between the source and the
            // clone rather than copied, whereas Unity's serializer copies plain serializable class
            // instances inline and never shares them between the two.
            if (d > 7) return v;
            var c = t.IsValueType ? v : New(t);
            CopyFields(v, c, map, false, d + 1);
            return c;
        }

        static void CopyFields(object s, object n, Dictionary<Object, Object> map, bool top, int d)
        {
            (s as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in Fields(s.GetType(), top)) f.SetValue(n, Val(f.GetValue(s), map, d));
            (n as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        // Unity's serializer rules: which fields it keeps, and the empty values a new object gets.
        static readonly Dictionary<(Type, bool), List<FieldInfo>> fcache = new Dictionary<(Type, bool), List<FieldInfo>>();

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool Leaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == Unity;
        static bool Ctor(Type t) => t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
        // A new object the way the serializer makes one: its parameterless constructor if it has one, else none run.
        internal static object New(Type t) => Ctor(t) ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static bool Core(Type b) => b == typeof(Object) || b == typeof(Component) || b == typeof(Behaviour) || b == typeof(MonoBehaviour) || b == typeof(ScriptableObject);

        static bool Ser(Type t)
        {
            if (Leaf(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Ser(e);
            }
            if (t.IsAbstract || t.IsInterface || t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Top level (a component or asset): public or [SerializeField] fields, and for the engine's own
        // component stand-ins all their fields, as Unity serializes built-in components' properties.
        static List<FieldInfo> Fields(Type t, bool top)
        {
            if (fcache.TryGetValue((t, top), out var l)) return l;
            l = new List<FieldInfo>();
            for (var b = t; b != null && b != typeof(object) && !(top && Core(b)); b = b.BaseType)
                foreach (var f in b.GetFields(All))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || top && b.Assembly == Unity) && Ser(f.FieldType))
                        l.Add(f);
            return fcache[(t, top)] = l;
        }

        static bool Deep(object x) => x != null && !(x is Object) && !(x is IList) && !Leaf(x.GetType());

        internal static void Fill(object o, bool top, int d)
        {
            foreach (var f in Fields(o.GetType(), top))
            {
                var v = f.GetValue(o);
                if (v == null) { if ((v = Empty(f.FieldType, d)) != null) f.SetValue(o, v); }
                else if (d >= 7) continue;
                else if (v is IList l)
                {
                    for (int i = 0; i < l.Count; i++)
                    {
                        var x = l[i];
                        if (Deep(x)) { Fill(x, false, d + 1); if (x.GetType().IsValueType) l[i] = x; }
                    }
                }
                else if (Deep(v)) { Fill(v, false, d + 1); if (v.GetType().IsValueType) f.SetValue(o, v); }
            }
        }

        static object Empty(Type t, int d)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (d >= 7 || t.IsValueType || typeof(Object).IsAssignableFrom(t) || !Ctor(t)) return null;
            var o = Activator.CreateInstance(t, true);
            Fill(o, false, d + 1);
            return o;
        }
    }
}
