// Stand-in for Unity: Object (identity, null rule, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int next;
        internal int id = ++next;
        internal bool dead, dying, awoken, live;
        internal string nm = "";

        public Object() { Eng.all.Add(this); }

        public string name
        {
            get { var c = this as Component; return (object)c != null && (object)c.go != null ? c.go.nm : nm; }
            set { var c = this as Component; if ((object)c != null && (object)c.go != null) c.go.nm = value; else nm = value; }
        }
        /// <summary>
        /// Instance IDs here are positive and count up from 1 in creation order, whereas Unity
        /// gives objects made at runtime negative IDs.
        /// </summary>
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? Eq(this, o) : other == null && dead;
        public override string ToString() => dead ? "null" : name + " (" + GetType().FullName + ")";

        static bool Eq(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.dead;
            if ((object)b == null) return a.dead;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object x, Object y) => Eq(x, y);
        public static bool operator !=(Object x, Object y) => !Eq(x, y);
        public static implicit operator bool(Object exists) => (object)exists != null && !exists.dead;

        public static void Destroy(Object obj, float t = 0f) { if (obj) Eng.pend.Add((obj, Time.t + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g) g.tr.root.go.sc = SceneManagement.SceneManager.Ddol;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { foreach (var o in Eng.Found(type)) return o; return null; }
        public static T[] FindObjectsOfType<T>() where T : Object => new List<Object>(Eng.Found(typeof(T))).ConvertAll(o => (T)o).ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Eng.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Eng.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Eng.Clone(original, parent, worldPositionStays);
    }
}
