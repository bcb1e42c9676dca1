// Stand-in for Unity: Transform and RectTransform (hierarchy, local/world space, a plain rect model).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> ch = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform() { }
        internal virtual Vector3 LP { get => lp; set => lp = value; }
        internal virtual void CopyFrom(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }

        public Vector3 localPosition { get => LP; set => LP = value; }
        public Vector3 position { get => (object)p != null ? p.TransformPoint(LP) : LP; set => LP = (object)p != null ? p.InverseTransformPoint(value) : value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Quaternion rotation { get => (object)p != null ? p.rotation * lr : lr; set => lr = (object)p != null ? Quaternion.Inverse(p.rotation) * value : value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => (object)p != null ? Vector3.Scale(p.lossyScale, ls) : ls;

        public Vector3 TransformPoint(Vector3 position)
        {
            var v = LP + lr * Vector3.Scale(ls, position);
            return (object)p != null ? p.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if ((object)p != null) position = p.InverseTransformPoint(position);
            return D(Quaternion.Inverse(lr) * (position - LP), ls);
        }
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 D(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));

        public Transform parent { get => p; set => SetParent(value); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == p) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            var old = p;
            if ((object)old != null) { go.sc = old.root.go.sc; old.ch.Remove(this); }
            p = parent;
            if ((object)parent != null) parent.ch.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                ls = (object)parent == null ? ws : D(ws, parent.lossyScale);
            }
            if (go.activeInHierarchy != was) Eng.Sync(go);
            if ((object)old != null) Eng.Msg(old.go, Eng.ChildrenChanged);
            if ((object)parent != null) Eng.Msg(parent.go, Eng.ChildrenChanged);
        }

        public int childCount => ch.Count;
        public Transform GetChild(int index) => ch[index];
        public Transform root { get { var t = this; while ((object)t.p != null) t = t.p; return t; } }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var s in n.Split('/')) if ((t = t.ch.Find(c => c.go.nm == s)) == null) return null;
            return t;
        }
        public int GetSiblingIndex() => (object)p != null ? p.ch.IndexOf(this) : Array.IndexOf(go.scene.GetRootGameObjects(), go);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity reorders root objects within their
            // scene.
            if ((object)p == null) return;
            p.ch.Remove(this);
            p.ch.Insert(Math.Clamp(index, 0, p.ch.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        /// <summary>
        /// Enumerates a copy of the child list, so children reparented during the loop are still
        /// visited; Unity walks the live list, where detaching children skips some.
        /// </summary>
        public IEnumerator GetEnumerator() => ch.ToArray().GetEnumerator();
    }

    // The anchored position is the pivot's offset from the anchor reference point (the anchors'
    // rectangle in the parent's rect, interpolated by the pivot); the size is the anchors' span of the
    // parent's size plus sizeDelta. A parent without a RectTransform counts as a zero rect at its origin.
    public sealed class RectTransform : Transform
    {
        static Vector2 Half => new Vector2(0.5f, 0.5f);
        internal Vector2 amin = Half, amax = Half, ap, sd = new Vector2(100, 100), pv = Half;
        internal float z;

        public Vector2 anchorMin { get => amin; set => amin = value; }
        public Vector2 anchorMax { get => amax; set => amax = value; }
        public Vector2 anchoredPosition { get => ap; set => ap = value; }
        public Vector2 sizeDelta { get => sd; set => sd = value; }
        public Vector2 pivot { get => pv; set => pv = value; }
        public Vector2 offsetMin
        {
            get => ap - Vector2.Scale(sd, pv);
            set { var o = value - offsetMin; sd -= o; ap += Vector2.Scale(o, Vector2.one - pv); }
        }
        public Vector2 offsetMax
        {
            get => ap + Vector2.Scale(sd, Vector2.one - pv);
            set { var o = value - offsetMax; sd += o; ap += Vector2.Scale(o, pv); }
        }

        Vector2 ParentSize => p is RectTransform r ? r.rect.size : Vector2.zero;
        public Rect rect
        {
            get
            {
                var s = ParentSize;
                float w = s.x * (amax.x - amin.x) + sd.x, h = s.y * (amax.y - amin.y) + sd.y;
                return new Rect(-pv.x * w, -pv.y * h, w, h);
            }
        }
        Vector2 Ref()
        {
            if (!(p is RectTransform r)) return Vector2.zero;
            var q = r.rect;
            return new Vector2(q.x + q.width * (amin.x + (amax.x - amin.x) * pv.x), q.y + q.height * (amin.y + (amax.y - amin.y) * pv.y));
        }
        internal override Vector3 LP
        {
            get { var r = Ref(); return new Vector3(r.x + ap.x, r.y + ap.y, z); }
            set { var r = Ref(); ap = new Vector2(value.x - r.x, value.y - r.y); z = value.z; }
        }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            var r = (RectTransform)s;
            amin = r.amin; amax = r.amax; ap = r.ap; sd = r.sd; pv = r.pv; z = r.z;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }
    }
}
