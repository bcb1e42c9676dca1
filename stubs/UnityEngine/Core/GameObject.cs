// Stand-in for Unity: GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true;
        internal SceneData sc = SceneManager.Cur;
        internal string tg = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            nm = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            if (Eng.sus > 0) Eng.woke.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public Scene scene => new Scene(tr.root.go.sc);
        /// <summary>
        /// Any int is stored here, whereas Unity rejects a layer outside 0 to 31 and logs an error
        /// instead.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws a UnityException when the tag
        /// is not defined in the project.
        /// </summary>
        public string tag { get => tg; set => tg = value; }
        public bool CompareTag(string tag) => tg == tag;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dying && !dead && ((object)tr.p == null || tr.p.go.activeInHierarchy);
        public void SetActive(bool value) { if (self != value) { self = value; Eng.Sync(this); } }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform)) Swap();
                return tr;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var q in new[] { r.m_Type0, r.m_Type1 })
                    if (q != null && !q.IsAbstract && !q.IsInterface && GetComponent(q) == null) AddComponent(q);
            // No DisallowMultipleComponent check is made, so a second copy is always added,
            // whereas Unity refuses to add a second such component and logs an error.
            var c = Make(componentType);
            Eng.Fill(c, true, 0);
            Eng.Sync(c);
            return c;
        }

        internal Component Make(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            Eng.comps.Add(c);
            return c;
        }

        void Swap()
        {
            var o = tr;
            var n = new RectTransform { go = this, lr = o.lr, ls = o.ls, p = o.p };
            if ((object)o.p != null) o.p.ch[o.p.ch.IndexOf(o)] = n;
            foreach (var c in o.ch) { c.p = n; n.ch.Add(c); }
            n.localPosition = o.lp;
            comps[comps.IndexOf(o)] = n;
            tr = n;
            o.dead = true;
        }

        // Lookups: mode 0 this object, 1 children (depth first, self included), 2 parents.
        internal List<Component> Get(Type t, int mode, bool inactive, bool one)
        {
            var l = new List<Component>();
            if (mode == 1) Down(tr, t, inactive, l, one, true);
            else
                for (var x = tr; (object)x != null && !(one && l.Count > 0); x = mode == 2 ? x.p : null)
                    if (mode == 0 || inactive || x.go.activeInHierarchy) Own(x.go, t, l, one);
            return l;
        }
        static void Own(GameObject g, Type t, List<Component> l, bool one)
        {
            foreach (var c in g.comps) if (t.IsInstanceOfType(c)) { l.Add(c); if (one) return; }
        }
        // The object searched from is always searched, active or not; below it only active ones unless inactive.
        static void Down(Transform x, Type t, bool inactive, List<Component> l, bool one, bool self = false)
        {
            if (!inactive && !self && !x.go.activeInHierarchy) return;
            Own(x.go, t, l, one);
            foreach (var c in x.ch) { if (one && l.Count > 0) return; Down(c, t, inactive, l, one); }
        }
        internal static T One<T>(List<Component> l) => l.Count > 0 ? (T)(object)l[0] : default;
        internal static T[] Arr<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }
        internal static void Fill<T>(List<Component> l, List<T> r) { r.Clear(); foreach (var c in l) r.Add((T)(object)c); }

        public Component GetComponent(Type type) => One<Component>(Get(type, 0, true, true));
        public Component GetComponent(string type) => comps.Find(c => c.GetType().Name == type || c.GetType().FullName == type);
        public T GetComponent<T>() => One<T>(Get(typeof(T), 0, true, true));
        public T[] GetComponents<T>() => Arr<T>(Get(typeof(T), 0, true, false));
        public T GetComponentInChildren<T>() => One<T>(Get(typeof(T), 1, false, true));
        public T GetComponentInChildren<T>(bool includeInactive) => One<T>(Get(typeof(T), 1, includeInactive, true));
        public T[] GetComponentsInChildren<T>() => Arr<T>(Get(typeof(T), 1, false, false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Arr<T>(Get(typeof(T), 1, includeInactive, false));
        public void GetComponentsInChildren<T>(List<T> results) => Fill(Get(typeof(T), 1, false, false), results);
        public T GetComponentInParent<T>() => One<T>(Get(typeof(T), 2, false, true));
    }
}
