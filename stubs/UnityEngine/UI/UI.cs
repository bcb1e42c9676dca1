// Stand-in for Unity: UnityEngine.UI (Graphic, Image, Text, VertexHelper, Selectable, Button, Slider, ScrollRect).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            int start = this.verts.Count;
            this.verts.AddRange(verts);
            foreach (int i in indices) this.indices.Add(start + i);
        }
        public void FillMesh(Mesh mesh)
        {
            var p = new Vector3[verts.Count]; var c = new Color[verts.Count]; var uv = new Vector2[verts.Count];
            for (int i = 0; i < p.Length; i++) { p[i] = verts[i].position; c[i] = verts[i].color; uv[i] = verts[i].uv0; }
            mesh.vertices = p; mesh.colors = c; mesh.uv = uv;
            mesh.triangles = indices.ToArray();
        }
        public void Dispose() { }
    }

    // Its geometry is rebuilt from OnPopulateMesh in LateUpdate when dirty or when the rect changed,
    // and handed to canvasRenderer.SetMesh. CrossFade tweens the canvas renderer's colour.
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        bool dirty = true;
        Rect lastRect;
        CanvasRenderer cr;
        Coroutine fade;

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
        public CanvasRenderer canvasRenderer
        {
            get { if (!cr) { cr = GetComponent<CanvasRenderer>(); if (!cr) cr = gameObject.AddComponent<CanvasRenderer>(); } return cr; }
        }

        /// <summary>
        /// Only the vertices are marked dirty here, while Unity's SetAllDirty also marks layout and
        /// material dirty.
        /// </summary>
        public virtual void SetAllDirty() => SetVerticesDirty();
        public virtual void SetVerticesDirty() => dirty = true;
        protected override void OnEnable() => SetAllDirty();
        /// <summary>
        /// The default mesh is empty in this stub, while Unity's Graphic fills its rect with one
        /// quad in its colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        protected virtual void LateUpdate()
        {
            var rt = rectTransform;
            if (!rt || (!dirty && rt.rect == lastRect)) return;
            dirty = false; lastRect = rt.rect;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            var m = new Mesh();
            vh.FillMesh(m);
            canvasRenderer.SetMesh(m);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            Color from = canvasRenderer.GetColor();
            var to = useRGB ? targetColor : from;
            to.a = useAlpha ? targetColor.a : from.a;
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (!gameObject.activeInHierarchy) canvasRenderer.SetColor(to);
            else fade = StartCoroutine(Fade(from, to, duration, ignoreTimeScale));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => CrossFadeColor(new Color(1, 1, 1, alpha), duration, ignoreTimeScale, true, false);

        IEnumerator Fade(Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0; t < duration; )
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, t / duration));
                yield return null;
            }
            canvasRenderer.SetColor(to);
            fade = null;
        }
    }

    /// <summary>
    /// An Image has no OnPopulateMesh override, and neither does Text, so both draw an empty mesh
    /// here; Unity's versions build geometry from the sprite, fill settings or text.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        [SerializeField] bool m_FillClockwise = true;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetAllDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public bool fillClockwise { get => m_FillClockwise; set { m_FillClockwise = value; SetVerticesDirty(); } }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// CanvasGroups are not consulted here, while Unity's IsInteractable is also false when a
        /// parent CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
        /// <summary>
        /// The pointer handlers are empty here, while Unity's run colour or sprite transitions, and
        /// its pointer down also selects the object.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// Pointer input never moves this slider, and no fill or handle rect follows the value, while
    /// Unity's Slider handles drags and updates its visuals.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
        public float normalizedValue
        {
            get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
            set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
        }

        protected virtual void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    // Normalized positions compare the content's world rect, seen from the viewport, with the
    // viewport's rect; setting one moves content.anchoredPosition. A drag moves the content with
    // the pointer (clamped to the content's edges). onValueChanged fires in LateUpdate when the
    // content moved since the last frame.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 prev, startCursor, startPos;
        bool tracked;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        RectTransform viewRect => m_Viewport ? m_Viewport : GetComponent<RectTransform>();

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNorm(value.x, 0); SetNorm(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNorm(0); set => SetNorm(value, 0); }
        public float verticalNormalizedPosition { get => GetNorm(1); set => SetNorm(value, 1); }

        static float A(Vector2 v, int a) => a == 0 ? v.x : v.y;

        // Along axis a: content min, hidden length (content size - view size), view min.
        void Bounds(int a, out float min, out float hidden, out float view)
        {
            var c = new Vector3[4];
            m_Content.GetWorldCorners(c);
            var vr = viewRect;
            min = A(vr.InverseTransformPoint(c[0]), a);
            Rect r = vr.rect;
            hidden = A(vr.InverseTransformPoint(c[2]), a) - min - A(r.size, a);
            view = A(r.min, a);
        }

        float GetNorm(int a)
        {
            Bounds(a, out float min, out float hidden, out float view);
            return hidden <= 0 ? (view > min ? 1 : 0) : (view - min) / hidden;
        }

        void SetNorm(float value, int a)
        {
            Bounds(a, out float min, out float hidden, out float view);
            float d = view - value * hidden - min;
            Vector2 p = m_Content.anchoredPosition;
            if (a == 0) p.x += d; else p.y += d;
            m_Content.anchoredPosition = p;
        }

        protected override void OnEnable() => tracked = false;

        protected virtual void LateUpdate()
        {
            if (!m_Content) return;
            Vector2 p = m_Content.anchoredPosition;
            bool moved = tracked && p != prev;
            tracked = true; prev = p;
            if (moved) m_OnValueChanged.Invoke(normalizedPosition);
        }

        Vector2 Cursor(PointerEventData e) => viewRect.InverseTransformPoint(new Vector3(e.position.x, e.position.y, 0));

        /// <summary>
        /// Unlike Unity, neither the pointer button nor IsActive is checked, so any button can
        /// start a drag.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!m_Content) return;
            startCursor = Cursor(eventData);
            startPos = m_Content.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Content) return;
            Vector2 d = Cursor(eventData) - startCursor;
            m_Content.anchoredPosition = startPos + new Vector2(m_Horizontal ? d.x : 0, m_Vertical ? d.y : 0);
            // The content stops hard at its edges, with no inertia or elastic overshoot; Unity's
            // default Elastic movement type lets it overshoot and spring back.
            for (int a = 0; a < 2; a++)
            {
                Bounds(a, out _, out float hidden, out _);
                if (hidden > 0) SetNorm(Mathf.Clamp01(GetNorm(a)), a);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        Mesh mesh;
        public void SetColor(Color color) => this.color = color;
        public Color GetColor() => color;
        public float GetAlpha() => color.a;
        public void SetMesh(Mesh mesh) => this.mesh = mesh;
        public Mesh GetMesh() => mesh;
    }
}
