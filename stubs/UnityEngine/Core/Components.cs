// Stand-in for Unity: Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool started, queued;

        /// <summary>
        /// A destroyed component still hands back its GameObject and Transform here, whereas Unity
        /// throws MissingReferenceException from these accessors once the component is gone.
        /// </summary>
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if ((object)go != null) Eng.Sync(this);
            }
        }
        public bool isActiveAndEnabled => en && (object)go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Eng.cos.Add(c);
            c.Run();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (var c in Eng.cos.ToArray()) if ((object)c.mb == this) c.Stop(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            Eng.Fill(s, true, 0);
            Wake(s);
            return s;
        }
        internal static void Wake(ScriptableObject s)
        {
            s.awoken = true;
            Eng.Send(s, Eng.Awake);
            if (s.dead) return;
            s.live = true;
            Eng.Send(s, Eng.OnEnable);
        }
    }
}
