// Stand-in for Unity: UnityEngine.EventSystems (UIBehaviour, EventSystem, event data, handlers, ExecuteEvents, EventTrigger).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, while Unity's BaseEventData keeps it and uses
        /// it for selectedObject and currentInputModule, which this stub doesn't have.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left exists in this stub, while Unity's InputButton also has Right and Middle.
        /// </summary>
        public enum InputButton { Left }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter, pointerPress, rawPointerPress, pointerDrag;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public bool eligibleForClick, dragging;
        public Vector2 position, delta, pressPosition;
        public InputButton button;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The most recently enabled EventSystem (setting it moves an enabled one to the front).
        public static EventSystem current
        {
            get { systems.RemoveAll(s => !s); return systems.Count > 0 ? systems[0] : null; }
            set { if (systems.Remove(value)) systems.Insert(0, value); }
        }

        protected override void OnEnable() { systems.Remove(this); systems.Insert(0, this); }
        protected override void OnDisable() => systems.Remove(this);

        // The pointer's position is taken as a world point (the host's screen is the world plane).
        // Hits: enabled Collider2Ds of active objects overlapping it (Physics2D.OverlapPointAll) and
        // active, enabled Graphics with raycastTarget or Selectables whose RectTransform's world
        // rect contains it; one result per GameObject. Front first: the object that comes later
        // in a depth-first walk of the hierarchy (deeper, or a later sibling) is in front, roots
        // ordered by their sibling index.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 p = eventData.position;
            var hits = new List<GameObject>();
            foreach (var c in Physics2D.OverlapPointAll(p))
                if (!hits.Contains(c.gameObject)) hits.Add(c.gameObject);
            var corners = new Vector3[4];
            void Rect(Behaviour b)
            {
                var rt = b.GetComponent<RectTransform>();
                if (!rt || !b.isActiveAndEnabled || hits.Contains(b.gameObject)) return;
                rt.GetWorldCorners(corners);
                float x0 = corners[0].x, x1 = x0, y0 = corners[0].y, y1 = y0;
                foreach (var v in corners) { x0 = Mathf.Min(x0, v.x); x1 = Mathf.Max(x1, v.x); y0 = Mathf.Min(y0, v.y); y1 = Mathf.Max(y1, v.y); }
                if (p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1) hits.Add(b.gameObject);
            }
            // Unity finds UI hits only through enabled raycaster components, such as a
            // GraphicRaycaster on the canvas, working in screen space, and it never hits a
            // Selectable that has no raycast-target Graphic. Here no raycaster is needed, and
            // Selectables count on their own.
            foreach (var g in FindObjectsOfType<Graphic>()) if (g.raycastTarget) Rect(g);
            foreach (var s in FindObjectsOfType<Selectable>()) Rect(s);
            // Overlay canvases draw over the world: UI hits come before physics hits (the path's
            // first entry, 1 under a Canvas, sorts them in front).
            var paths = new Dictionary<GameObject, List<int>>();
            foreach (var go in hits)
            {
                var path = new List<int>();
                for (var t = go.transform; t; t = t.parent) path.Insert(0, t.GetSiblingIndex());
                path.Insert(0, go.GetComponentInParent<Canvas>() ? 1 : 0);
                paths[go] = path;
            }
            hits.Sort((a, b) =>
            {
                List<int> x = paths[a], y = paths[b];
                for (int i = 0; i < x.Count && i < y.Count; i++) if (x[i] != y[i]) return y[i].CompareTo(x[i]);
                return y.Count.CompareTo(x.Count);
            });
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i], worldPosition = new Vector3(p.x, p.y, 0) });
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop((PointerEventData)d);
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll((PointerEventData)d);

        static List<T> Handlers<T>(GameObject go)
        {
            var l = new List<T>();
            if (go && go.activeInHierarchy)
                foreach (var c in go.GetComponents<Component>())
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) l.Add(t);
            return l;
        }

        // Calls the functor on each enabled handler of type T on target; exceptions are logged, as in Unity.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target);
            foreach (var h in hs)
                try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
            return hs.Count > 0;
        }

        // The first object from root up its parents for which f holds.
        static GameObject Up(GameObject root, Func<GameObject, bool> f)
        {
            for (var t = root ? root.transform : null; t; t = t.parent)
                if (f(t.gameObject)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
            => Up(root, g => Execute(g, eventData, callbackFunction));

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler => Up(root, CanHandleEvent<T>);
    }

    public enum EventTriggerType
    {
        /// <summary>
        /// Unlike Unity, this enum lacks UpdateSelected, Select, Deselect and Move (8 to 11) and
        /// the Submit and Cancel values after EndDrag. The explicit 12 keeps
        /// InitializePotentialDrag, BeginDrag and EndDrag at Unity's numbers.
        /// </summary>
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, InitializePotentialDrag = 12, BeginDrag, EndDrag
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            var t = triggers;
            for (int i = 0, n = t.Count; i < n; i++)
                if (t[i].eventID == id) t[i].callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Execute(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
        public virtual void OnScroll(PointerEventData eventData) => Execute(EventTriggerType.Scroll, eventData);
    }
}
