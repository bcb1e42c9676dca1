// Stand-in for Unity: Animator (a small state machine the host declares), its state and parameter types, StateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        [field: SerializeField] public string name { get; set; } = "";
        public int nameHash => Animator.StringToHash(name);
        [field: SerializeField] public AnimatorControllerParameterType type { get; set; }
        [field: SerializeField] public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        string n;
        internal AnimatorStateInfo(string n) { this.n = n; }
        public int shortNameHash => Animator.StringToHash(n);
        public int fullPathHash => Animator.StringToHash("Base Layer." + n);
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == shortNameHash || h == fullPathHash; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        [Serializable] class St { public string n; public float len; }
        [Serializable] class Tr { public string from, to, cond; }
        [Serializable] class Bh { public StateMachineBehaviour b; public string st; [NonSerialized] public Animator o; }
        class Run { public St cur; public float t; public Dictionary<int, object> v = new Dictionary<int, object>(); public List<Bh> bs = new List<Bh>(); }

        List<AnimatorControllerParameter> ps = new List<AnimatorControllerParameter>();
        List<St> sts = new List<St>();
        List<Tr> trs = new List<Tr>();
        List<Bh> bhs = new List<Bh>();
        [NonSerialized] Run r;

        public float speed { get; set; } = 1;

        /// <summary>
        /// Computes a 32-bit FNV-1a hash, so hashes taken from Unity itself need not match these.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }

        // Per-object runtime state; a copied component (Instantiate) starts its own, with its own behaviour copies.
        Run R
        {
            get
            {
                if (r != null) return r;
                r = new Run();
                foreach (var p in ps) r.v[p.nameHash] = Def(p);
                foreach (var b in bhs) r.bs.Add(b.o == this ? b : new Bh { b = Instantiate(b.b), st = b.st, o = this });
                return r;
            }
        }
        static object Def(AnimatorControllerParameter p) => p.defaultBool;
        St S(string n) => sts.Find(s => s.n == n);
        AnimatorControllerParameter P(int h) => ps.Find(p => p.nameHash == h);

        // Host API: declare parameters, states (the first is the default state), transitions and behaviours.
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            var run = R;
            if (P(StringToHash(name)) != null) return;
            var p = new AnimatorControllerParameter { name = name, type = type };
            ps.Add(p); run.v[p.nameHash] = Def(p);
        }
        public void AddState(string name, float length) { if (S(name) == null) sts.Add(new St { n = name, len = length }); }
        // from null: any state; condition null: when the state has played once, else a trigger or bool parameter
        // (kept as "", which is what a copy through the serializer makes of null).
        public void AddTransition(string from, string to, string condition)
        {
            if (from != null) AddState(from, 1);
            AddState(to, 1);
            if (condition != null) AddParameter(condition, AnimatorControllerParameterType.Trigger);
            trs.Add(new Tr { from = from ?? "", to = to, cond = condition ?? "" });
        }
        // state null: the behaviour gets the callbacks of every state.
        public T AddBehaviour<T>(string state = null) where T : StateMachineBehaviour
        {
            var run = R;
            var b = new Bh { b = ScriptableObject.CreateInstance<T>(), st = state ?? "", o = this };
            bhs.Add(b); run.bs.Add(b);
            return (T)b.b;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { foreach (var b in R.bs) if (b.b is T t) return t; return null; }

        void Set(int h, object val, string n)
        {
            var p = P(h);
            if (p == null) { Debug.LogWarning("Parameter '" + (n ?? h.ToString()) + "' does not exist."); return; }
            R.v[h] = val;
            // Setting a trigger or bool can switch state at once here, whereas Unity evaluates
            // transitions on its next update.
            if (p.type == AnimatorControllerParameterType.Trigger || p.type == AnimatorControllerParameterType.Bool) Eval();
        }
        T Get<T>(int h) => R.v.TryGetValue(h, out var o) && o is T t ? t : default;

        public void SetTrigger(string name) => Set(StringToHash(name), true, name);
        public void SetTrigger(int id) => Set(id, true, null);
        public void SetBool(int id, bool value) => Set(id, value, null);
        public bool GetBool(string name) => Get<bool>(StringToHash(name));

        AnimatorStateInfo Info() { var run = R; return run.cur == null ? default : new AnimatorStateInfo(run.cur.n); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Init(); return Info(); }
        /// <summary>
        /// Transitions jump straight to the target state here, so this is always false, whereas
        /// Unity reports true while blending.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        void Init() { if (R.cur == null && sts.Count > 0) Go(sts[0]); }
        void Go(St s)
        {
            var run = R;
            if (run.cur != null) foreach (var b in run.bs.ToArray()) if (b.st == "" || b.st == run.cur.n) b.b.OnStateExit(this, Info(), 0);
            run.cur = s; run.t = 0;
            foreach (var b in run.bs.ToArray()) if (b.st == "" || b.st == s.n) b.b.OnStateEnter(this, Info(), 0);
        }
        void Eval()
        {
            Init();
            var run = R;
            if (run.cur == null) return;
            foreach (var t in trs)
            {
                if (t.from != "" && t.from != run.cur.n) continue;
                int h = StringToHash(t.cond);
                if (t.cond == "" ? run.t < 1 : !Get<bool>(h)) continue;
                if (t.cond != "" && P(h).type == AnimatorControllerParameterType.Trigger) run.v[h] = false;
                Go(S(t.to));
                return;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var s = sts.Find(x => StringToHash(x.n) == stateNameHash || StringToHash("Base Layer." + x.n) == stateNameHash);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            bool keep = float.IsNegativeInfinity(normalizedTime);
            if (s != R.cur || !keep) Go(s);
            if (!keep) R.t = normalizedTime;
        }

        void Update()
        {
            Init();
            var run = R;
            if (run.cur == null) return;
            run.t += Time.deltaTime * speed / Mathf.Max(run.cur.len, 1e-4f);
            foreach (var b in run.bs.ToArray()) if (b.st == "" || b.st == run.cur.n) b.b.OnStateUpdate(this, Info(), 0);
            Eval();
        }
    }
}
