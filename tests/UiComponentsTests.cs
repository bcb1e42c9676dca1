/*
 * Tests single UI and scene components, each built by hand. Private fields are set or read by name
 * through Build.Set and Build.Get. The engine is driven with EngineLoop frames, ExecuteEvents
 * pointer calls and simulated Input. Registered puts a bare service into the locator without an
 * init queue. Ptr makes pointer data and passes it through GameHost.Hit. Box makes a 2D collider
 * target of a given size, and Near compares vectors within 1e-3. Only the last test boots the
 * whole game, through Menu.
 */
using System;
using System.Collections.Generic;
using GarsaZo.ServiceLoader;
using GarsaZo.UI;
using Renravio;
using Renravio.Levels;
using Renravio.Services;
using Renravio.UI;
using Schatzaffe.UI;
using SmoothMoves;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiComponentsTests : World
{
    /// <summary>
    /// The service is registered without running Init, so the tests set any fields it needs by
    /// hand.
    /// </summary>
    static T Registered<T>() where T : AbstractNeedInitService
    {
        var s = new GameObject(typeof(T).Name).AddComponent<T>();
        ServiceLocator.Instance.Register(s);
        return s;
    }
    static PointerEventData Ptr(float x, float y)
    {
        var d = new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
        // GameHost.Hit is given the data before any handler receives it.
        GameHost.Hit(d);
        return d;
    }
    static GameObject Box(string n, Vector2 at, float size)
    {
        var g = new GameObject(n);
        g.transform.position = at;
        g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return g;
    }
    /// <summary>
    /// Tolerance is a distance of 1e-3; the failure message shows both vectors.
    /// </summary>
    static void Near(Vector2 e, Vector2 a) => Assert.True(Vector2.Distance(e, a) < 1e-3f, e + " != " + a);

    [Fact]
    public void RingMenu_LaysItemsOnCircle_AndShowsAndHidesThem()
    {
        var ring = Ui("Ring");
        var items = new List<GameObject>();
        for (int i = 0; i < 4; i++) items.Add(Ui("Item" + i, ring.transform));
        var layout = ring.AddComponent<RadialLayout>();
        RectTransform Rt(int i) => items[i].GetComponent<RectTransform>();
        // Four children are spread over a circle of radius 100, with item i at angle i/4·2π. Item
        // 0 is at (100,0), item 1 at (0,100) and item 2 at (-100,0).
        Near(new Vector2(100, 0), Rt(0).anchoredPosition);
        Near(new Vector2(0, 100), Rt(1).anchoredPosition);
        Near(new Vector2(-100, 0), Rt(2).anchoredPosition);
        // A fifth child gets a RadialLayoutItem, and the circle is laid out again for five items.
        // Item 4 moves to angle 4/5·2π, which is about (30.9, -95.1).
        items.Add(Ui("Item4", ring.transform));
        Assert.NotNull(items[4].GetComponent<RadialLayoutItem>());
        float a = 4 / 5f * 2 * Mathf.PI;
        Near(new Vector2(Mathf.Cos(a) * 100, Mathf.Sin(a) * 100), Rt(4).anchoredPosition);

        var host = Off("RingMenu");
        var anim = host.AddComponent<Animator>();
        anim.AddState("Hidden", 0.5f);
        anim.AddTransition("Hidden", "Shown", "Show");
        anim.AddTransition("Shown", "Hidden", "Hide");
        var ringMenu = host.AddComponent<RingMenuConnector>();
        var blocker = new GameObject("Blocker");
        Build.Set(ringMenu, "ringLayout", layout, "ringAnimator", anim, "inputBlocker", blocker);
        // The ring's clips call SetActive/SetInactive; state behaviours stand in for those clip events.
        Build.Get<UnityEvent>(anim.AddBehaviour<BoneAnimationClipToMechAnimStateConnectionBehaviour>("Shown"), "onStateEnter").AddListener(ringMenu.SetActive);
        Build.Get<UnityEvent>(anim.AddBehaviour<BoneAnimationClipToMechAnimStateConnectionBehaviour>("Hidden"), "onStateEnter").AddListener(ringMenu.SetInactive);
        // After activation and one frame, the Hidden state's enter listener calls SetInactive, so
        // the items and the blocker are hidden.
        host.SetActive(true);
        EngineLoop.Frame();
        Assert.All(items, i => Assert.False(i.activeSelf));
        Assert.False(blocker.activeSelf);
        // Show triggers the move to Shown. Its enter listener calls SetActive within the same
        // call, showing the items and the blocker.
        ringMenu.Show();
        Assert.All(items, i => Assert.True(i.activeSelf));
        Assert.True(blocker.activeSelf);
        // Item 0 is moved away, and the layout puts it back at (100,0) by the next frame.
        Rt(0).anchoredPosition = Vector2.zero;
        EngineLoop.Frame();
        Near(new Vector2(100, 0), Rt(0).anchoredPosition);
        ringMenu.Hide();
        Assert.All(items, i => Assert.False(i.activeSelf));
    }

    [Fact]
    public void StateBehaviour_CrossFadesBoneAnimationOnStateEnter()
    {
        var g = Off("Monkey");
        var bones = g.AddComponent<BoneAnimation>();
        bones.AddClip("Idle", 1, true);
        bones.AddClip("Wave", 1);
        var anim = g.AddComponent<Animator>();
        anim.AddState("Idle", 1);
        anim.AddTransition("Idle", "Wave", "Wave");
        // The behaviour sits on the Wave state and is given a clip named Wave, which matches the
        // bone clip of the same name.
        var b = anim.AddBehaviour<BoneAnimationClipToMechAnimStateConnectionBehaviour>("Wave");
        Build.Set(b, "clip", new AnimationClip { name = "Wave" });
        int entered = 0;
        Build.Get<UnityEvent>(b, "onStateEnter").AddListener(() => entered++);
        g.SetActive(true);
        EngineLoop.Frame();
        Assert.False(bones.IsPlaying("Wave"));
        // The trigger enters Wave at once here. The state's event fires once, and the bone
        // animation starts playing Wave.
        anim.SetTrigger("Wave");
        Assert.Equal(1, entered);
        Assert.True(bones.IsPlaying("Wave"));
    }

    [Fact]
    public void ButtonComponents_RaiseTheirEvents()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var log = new List<string>();
        var more = Ui("More").AddComponent<ButtonMoreEvents>();
        more.onClick.AddListener(() => log.Add("click"));
        more.onPointerClick.AddListener(d => log.Add("moreClick" + d.position.x));
        more.onPointerDown.AddListener(d => log.Add("moreDown"));
        more.onPointerUp.AddListener(d => log.Add("moreUp"));
        var raiser = more.gameObject.AddComponent<ToolEventRaiser>();
        Build.Set(raiser, "tool", DrawingTools.Circle);
        Build.Get<ToolEventRaiser.ToolEvent>(raiser, "onToolRaised").AddListener(t => log.Add("tool" + t));
        more.onClick.AddListener(raiser.RaiseTool);
        // One pointer at x = 3 is used for down, up and click.
        var d1 = Ptr(3, 0);
        ExecuteEvents.Execute(more.gameObject, d1, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(more.gameObject, d1, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(more.gameObject, d1, ExecuteEvents.pointerClickHandler);
        // Listener order: down, up, then the click listeners in the order they were added (the log
        // entry first, then RaiseTool firing Circle), and last the onPointerClick event with
        // position 3.
        Assert.Equal(new[] { "moreDown", "moreUp", "click", "toolCircle", "moreClick3" }, log);

        log.Clear();
        var plain = new GameObject("Plain").AddComponent<ButtonDontCatchEvent>();
        plain.OnClickEvent.AddListener(() => log.Add("click"));
        plain.OnPointerDownEvent.AddListener(() => log.Add("down"));
        plain.OnPointerUpEvent.AddListener(() => log.Add("up"));
        ExecuteEvents.Execute(plain.gameObject, d1, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(plain.gameObject, d1, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(plain.gameObject, d1, ExecuteEvents.pointerClickHandler);
        // ButtonDontCatchEvent raises its own events in the order the handlers are called.
        Assert.Equal(new[] { "down", "up", "click" }, log);

        var g = Off("LevelItem");
        var text = Ui("Label", g.transform).AddComponent<Text>();
        var item = Build.Set(g.AddComponent<LevelItem>(), "text", text);
        g.SetActive(true);
        // LevelName is written to the label. A click reaches the Button, whose listener OnSelected
        // passes LevelIndex 3 to onSelected.
        item.LevelName = "Island 3";
        item.LevelIndex = 3;
        int picked = -1;
        item.onSelected += i => picked = i;
        var button = g.AddComponent<Button>();
        button.onClick.AddListener(item.OnSelected);
        ExecuteEvents.Execute(g, d1, ExecuteEvents.pointerClickHandler);
        Assert.Equal("Island 3", text.text);
        Assert.Equal(3, picked);
    }

    [Fact]
    public void EventTriggerProxy_PassesPointerEventsToClientsUnderThePointer()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var below = Box("Below", Vector2.zero, 2).AddComponent<EventTriggerClient>();
        var away = Box("Away", new Vector2(10, 0), 2).AddComponent<EventTriggerClient>();
        // The 20-unit proxy box covers both clients: Below spans -1..1 and Away spans 9..11 on x.
        var proxy = Box("Proxy", Vector2.zero, 20).AddComponent<EventTriggerProxy>();
        var log = new List<string>();
        var own = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        own.callback.AddListener(d => log.Add("proxyDown"));
        proxy.triggers.Add(own);
        foreach (var c in new[] { below, away })
            foreach (var e in new[] { "onPointerDown", "onDrag", "onPointerClick", "onScroll" })
            {
                string tag = c.name + "." + e;
                Build.Get<EventTrigger.TriggerEvent>(c, e).AddListener(d => log.Add(tag + ((PointerEventData)d).position.x));
            }
        var at0 = Ptr(0.5f, 0);
        // Down at x = 0.5 runs the proxy's own trigger and then Below, and a click at 0.5 reaches
        // Below. A drag at 10 reaches Away. A scroll at 5 falls between the two boxes, so no
        // client logs it.
        ExecuteEvents.Execute(proxy.gameObject, at0, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(proxy.gameObject, at0, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(proxy.gameObject, Ptr(10, 0), ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(proxy.gameObject, Ptr(5, 0), ExecuteEvents.scrollHandler);
        Assert.Equal(new[] { "proxyDown", "Below.onPointerDown0.5", "Below.onPointerClick0.5", "Away.onDrag10" }, log);
    }

    [Fact]
    public void PointerListeners_TurnPointerEventsIntoTheirEvents()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var area = Box("DrawingArea", Vector2.zero, 10);
        var log = new List<string>();
        var drag = area.AddComponent<DragEventListener>();
        drag.onBeginDrag.AddListener(() => log.Add("begin"));
        drag.onEndDrag.AddListener(() => log.Add("end"));
        var toVector = area.AddComponent<PointerEventDataToVector2>();
        Build.Get<UnityEvent<Vector2>>(toVector, "onPointerEventData").AddListener(v => log.Add("vec" + v));
        var input = area.AddComponent<DrawingInputReceiver>();
        foreach (var e in new[] { "pencilDown", "pencilDraw", "pencilUp" })
        {
            string tag = e;
            Build.Get<UnityEvent<Vector2>>(input, e).AddListener(v => log.Add(tag + v));
        }
        Build.Get<UnityEvent>(input, "cancel").AddListener(() => log.Add("cancel"));
        var trigger = area.AddComponent<EventTrigger>();
        // Build.On adds an EventTrigger entry that calls the given method for that event type.
        void On(EventTriggerType id, UnityAction<BaseEventData> a) => Build.On(trigger, id, a);
        On(EventTriggerType.PointerClick, toVector.OnPointerEventData);
        On(EventTriggerType.PointerDown, input.OnPointerDown);
        On(EventTriggerType.Drag, input.OnPointerDrag);
        On(EventTriggerType.PointerUp, input.OnPointerUp);
        On(EventTriggerType.PointerExit, input.OnPointerLeave);
        On(EventTriggerType.PointerEnter, input.OnPointerEnter);
        // Every pointer is placed at height y = 1.
        void Send<T>(float x, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler => ExecuteEvents.Execute(area, Ptr(x, 1), f);

        // Begin and end drag reach DragEventListener. The click is turned into the vector (2,1).
        Send(1, ExecuteEvents.beginDragHandler);
        Send(1, ExecuteEvents.endDragHandler);
        Send(2, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "begin", "end", "vec" + new Vector2(2, 1) }, log);
        log.Clear();
        // One full stroke logs down, draw and up with positions (1,1), (2,1) and (3,1). In the
        // second stroke the pointer leaves after going down, which logs cancel. The drag and up
        // that follow at x = 4 log nothing.
        Send(1, ExecuteEvents.pointerDownHandler);
        Send(2, ExecuteEvents.dragHandler);
        Send(3, ExecuteEvents.pointerUpHandler);
        Send(1, ExecuteEvents.pointerDownHandler);
        Send(4, ExecuteEvents.pointerExitHandler);
        Send(4, ExecuteEvents.dragHandler);
        Send(4, ExecuteEvents.pointerUpHandler);
        var p = new[] { new Vector2(1, 1), new Vector2(2, 1), new Vector2(3, 1) };
        Assert.Equal(new[] { "pencilDown" + p[0], "pencilDraw" + p[1], "pencilUp" + p[2], "pencilDown" + p[0], "cancel" }, log);
    }

    [Fact]
    public void GraphicDistributor_FadesAllItsGraphics()
    {
        var g = Off("Group");
        var graphics = new Graphic[] { Ui("A", g.transform).AddComponent<Image>(), Ui("B", g.transform).AddComponent<Text>() };
        var dist = Build.Set(g.AddComponent<GraphicDistributor>(), "graphicItems", graphics);
        g.SetActive(true);
        // Alpha fades to 0 over one second: halfway through it is between 0.3 and 0.7, and after
        // 1.1 s it is exactly 0.
        dist.CrossFadeAlpha(0, 1, false);
        EngineLoop.RunFor(0.5f);
        Assert.All(graphics, x => Assert.InRange(x.canvasRenderer.GetAlpha(), 0.3f, 0.7f));
        EngineLoop.RunFor(0.6f);
        Assert.All(graphics, x => Assert.Equal(0f, x.canvasRenderer.GetAlpha()));
        // A 0.2 s colour fade to red has finished after 0.3 s on every graphic.
        dist.CrossFade(new Color(1, 0, 0, 1), 0.2f, true, true);
        EngineLoop.RunFor(0.3f);
        Assert.All(graphics, x => Assert.Equal(new Color(1, 0, 0, 1), x.canvasRenderer.GetColor()));
    }

    [Fact]
    public void Krakel_BuildsItsMeshFromVerticesOrMesh()
    {
        var g = Ui("Krakel");
        g.SetActive(false);
        g.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
        var k = g.AddComponent<Krakel>();
        // Each vertex gives x and y as fractions of the 200×100 rect and z as a 0..255 alpha.
        // Vertex 3, (0.5,1,128), becomes (100,100,128) with alpha about 0.502. Vertices are paired
        // bottom and top, and each pair of neighbouring pairs forms two triangles: 0,1,3 / 0,3,2
        // and 2,3,5 / 2,5,4.
        Build.Set(k, "vertices", new[] { new Vector3(0, 0, 255), new Vector3(0, 1, 255), new Vector3(0.5f, 0, 128), new Vector3(0.5f, 1, 128), new Vector3(1, 0, 0), new Vector3(1, 1, 0) });
        g.SetActive(true);
        EngineLoop.Frame();
        var m = k.canvasRenderer.GetMesh();
        Assert.Equal(6, m.vertices.Length);
        Assert.Equal(new Vector3(100, 100, 128), m.vertices[3]);
        Assert.Equal(new[] { 0, 1, 3, 0, 3, 2, 2, 3, 5, 2, 5, 4 }, m.triangles);
        Assert.InRange(m.colors[2].a, 0.5f, 0.51f);

        var src = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, triangles = new[] { 0, 1, 2 } };
        // In mesh mode the source vertices are scaled to the rect, so (1,0) becomes (200,0). The
        // triangles are kept, and the vertices get alphas 0, 0.5 and 1 in order.
        Build.Set(k, "mesh", src);
        k.SetVerticesDirty();
        EngineLoop.Frame();
        m = k.canvasRenderer.GetMesh();
        Assert.Equal(new[] { Vector3.zero, new Vector3(200, 0, 0), new Vector3(0, 100, 0) }, m.vertices);
        Assert.Equal(new[] { 0, 1, 2 }, m.triangles);
        Assert.Equal(new[] { 0f, 0.5f, 1f }, Array.ConvertAll(m.colors, c => (float)Math.Round(c.a, 2)));
    }

    [Fact]
    public void CameraUISetup_LetterboxesTheCamera()
    {
        Camera Cam(float aspect)
        {
            var g = Off("Camera");
            var cam = g.AddComponent<Camera>();
            Build.Set(g.AddComponent<CameraUISetup>(), "targetAspectRatio", aspect);
            g.SetActive(true);
            return cam;
        }
        var wide = Cam(4 / 3f);
        EngineLoop.Frame();
        // The 4:3 camera ends up 0.75 of the screen wide, starting at x = 0.125 so the borders are
        // equal, and keeps the full height.
        Near(new Vector2(0.125f, 0.75f), new Vector2(wide.rect.x, wide.rect.width));
        Near(new Vector2(0, 1), new Vector2(wide.rect.y, wide.rect.height));
        Screen.width = Screen.height = 1000;
        // On a 1000×1000 screen a 2:1 target is half the height, so the camera rect is 0.5 high
        // and starts at y = 0.25.
        var tall = Cam(2);
        EngineLoop.Frame();
        Assert.Equal(new Rect(0, 0.25f, 1, 0.5f), tall.rect);
    }

    [Fact]
    public void InputBlocker_FollowsTheUIServiceCounter()
    {
        // Starting from an empty blocker list, the blocker follows the counter: hidden at 0, shown
        // at 2, still shown at 1, hidden again at 0.
        var ui = Build.Set(Registered<UIService>(), "inputBlockers", new List<GameObject>());
        var blocker = Ui("Blocker");
        blocker.AddComponent<InputBlocker>();
        Assert.False(blocker.activeSelf);
        ui.IncreaseInputBlockerCounter();
        ui.IncreaseInputBlockerCounter();
        Assert.True(blocker.activeSelf);
        Assert.True(ui.IsInputBlocking);
        ui.DecreaseInputBlockerCounter();
        Assert.True(blocker.activeSelf);
        ui.DecreaseInputBlockerCounter();
        Assert.False(blocker.activeSelf);
    }

    [Fact]
    public void Magnifier_RegistersAndBlendsWithTheUIService()
    {
        var ui = Registered<UIService>();
        var g = Off("Magnifier");
        g.AddComponent<RegisterMagnifierToService>();
        var anim = g.AddComponent<Animator>();
        anim.AddParameter("isVisible", AnimatorControllerParameterType.Bool);
        var mat = new Material((Shader)null);
        var mr = g.AddComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
        var blender = Build.Set(g.AddComponent<MagnifierBlender>(), "meshRenderer", mr, "shaderPropColor", "_Tint");
        g.SetActive(true);
        // The registered magnifier moves to the given position, and ShowMagnifier sets the
        // animator's isVisible bool.
        ui.PositionMagnifier(new Vector2(3, 4));
        Assert.Equal(new Vector3(3, 4, 0), g.transform.position);
        ui.ShowMagnifier(true);
        Assert.True(anim.GetBool("isVisible"));
        Build.Set(blender, "blendFactor", 0.25f); // the visibility clip animates this field
        EngineLoop.Frame();
        // After a frame, the blender writes white with alpha equal to blendFactor into the _Tint
        // property.
        Assert.Equal(new Color(1, 1, 1, 0.25f), mat.GetColor("_Tint"));
        ui.ShowMagnifier(false);
        Assert.False(anim.GetBool("isVisible"));
    }

    [Fact]
    public void ProgressionTriggers_SwitchObjectsByFinishedLevels()
    {
        var graph = ScriptableObject.CreateInstance<LevelGraph>();
        graph.Init(2);
        foreach (int id in new[] { 1, 2 }) graph.NodeDict.Add(id, new LevelNode { id = id, progression = new LevelProgression() });
        // Only level 1 is finished at first.
        graph.SetLevelFinished(1, false);
        Build.Set(Registered<LevelService>(), "levelGraph", graph);
        var g = Off("Progression");
        var o = new GameObject[4];
        for (int i = 0; i < 4; i++) o[i] = new GameObject("O" + i);
        var pt = g.AddComponent<ProgressionTriggers>();
        pt.triggers = new[]
        {
            new ProgressionTriggers.Trigger { levelId = 1, activate = o[0], deactivate = o[1] },
            new ProgressionTriggers.Trigger { levelId = 2, activate = o[2], deactivate = o[3] },
        };
        g.SetActive(true);
        // Level 1 is finished, so o0 is active and o1 inactive. Level 2 is not, so o2 is inactive
        // and o3 active. The triggers are applied only when the object is enabled again, which is
        // why it is toggled off and on.
        Assert.Equal(new[] { true, false, false, true }, Array.ConvertAll(o, x => x.activeSelf));
        graph.SetLevelFinished(2, false);
        g.SetActive(false);
        g.SetActive(true);
        Assert.Equal(new[] { true, false, true, false }, Array.ConvertAll(o, x => x.activeSelf));
    }

    [Fact]
    public void ScaleHoveredObject_GrowsWhileTheMouseIsOverIt()
    {
        var g = Box("Island", Vector2.zero, 2);
        // The 2-unit box scaled by 2 covers -2..2. The mouse at (0.5,0.5) is inside, so the scale
        // grows 10% to 2.2. At (5,5) it returns to 2. At (1.5,0) the point is inside only because
        // of the scale, so it grows again. Holding Mouse0 resets it to 2.
        g.transform.localScale = new Vector3(2, 2, 1);
        g.AddComponent<ScaleHoveredObject>();
        EngineLoop.Frame();
        Input.SetMousePosition(new Vector2(0.5f, 0.5f));
        EngineLoop.Frame();
        Near(new Vector2(2.2f, 2.2f), g.transform.localScale);
        Input.SetMousePosition(new Vector2(5, 5));
        EngineLoop.Frame();
        Near(new Vector2(2, 2), g.transform.localScale);
        Input.SetMousePosition(new Vector2(1.5f, 0));
        EngineLoop.Frame();
        Near(new Vector2(2.2f, 2.2f), g.transform.localScale);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.Frame();
        Near(new Vector2(2, 2), g.transform.localScale);
    }

    [Fact]
    public void CameraMoveScript_MovesTheCameraByTheInputAxes()
    {
        var cam = new GameObject("Camera").AddComponent<Camera>();
        new GameObject("Mover").AddComponent<CameraMoveScript>();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -0.5f);
        // After one second the camera has moved by the axis values, (1,-0.5), which is one unit
        // per second for a full axis.
        EngineLoop.RunFor(1);
        Near(new Vector2(1, -0.5f), cam.transform.position);
    }

    [Fact]
    public void AutoEnableAndForceSortingLayer_SetStateOnAwake()
    {
        var g = Off("Auto");
        var cam = g.AddComponent<Camera>();
        cam.enabled = false;
        // The component to enable is named by a string, and this camera starts disabled.
        Build.Set(g.AddComponent<AutoEnableComponent>(), "componentType", "Camera");
        var target = Off("Target");
        Build.Set(g.AddComponent<AutoEnableObject>(), "objectReference", target, "enabledState", true);
        var child = Ui("Child", g.transform);
        var canvas = child.AddComponent<Canvas>();
        var sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        sprite.transform.SetParent(child.transform);
        var force = g.AddComponent<ForceSortingLayer>();
        Build.Set(force, "recursive", true, "applyToRenderer", true, "applyToCanvas", true);
        // Recursive mode reaches the child canvas and the sprite: both get layer 3 and order 7,
        // and the canvas also gets overrideSorting and the Camera on g as its worldCamera.
        force.settings = new ForceSortingLayer.Settings { changeLayer = true, layer = 3, changeOrder = true, order = 7 };
        g.SetActive(true);
        Assert.True(cam.enabled);
        Assert.True(target.activeSelf);
        Assert.Equal((3, 7), (sprite.sortingLayerID, sprite.sortingOrder));
        Assert.Equal((3, 7, true), (canvas.sortingLayerID, canvas.sortingOrder, canvas.overrideSorting));
        Assert.Same(cam, canvas.worldCamera);
    }

    class Waiter : PollingDelayedAwake
    {
        public bool ready;
        protected override bool OnDelayedAwake() => ready;
    }

    [Fact]
    public void PollingDelayedAwake_RetriesUntilItsDelayedAwakeSucceeds()
    {
        // The early step runs inside AddComponent. OnDelayedAwake is then tried each frame until
        // it returns true.
        var w = new GameObject("Waiter").AddComponent<Waiter>();
        Assert.True(w.EarlyAwakeDone);
        EngineLoop.Frame();
        Assert.False(w.DelayedAwakeDone);
        w.ready = true;
        EngineLoop.Frame();
        Assert.True(w.DelayedAwakeDone);
    }

    [Fact]
    public void DontDestroyOnLeaveLvl_SurvivesASceneLoad()
    {
        var keep = new GameObject("Keep");
        keep.AddComponent<DontDestroyOnLeaveLvl>();
        var drop = new GameObject("Drop");
        // Loading a scene destroys Drop, while Keep survives; the implicit bool of a destroyed
        // object is false.
        SceneManager.LoadScene("Next");
        EngineLoop.Frame();
        Assert.True(keep);
        Assert.False(drop);
    }

    [Fact]
    public void DebugScreen_MirrorsTheLogIntoTheCurrentScreen()
    {
        // The message list is static, so it is cleared first. Entries are numbered from [1], and
        // Set formats its arguments.
        DebugScreen.Clear();
        DebugScreen NewScreen()
        {
            var g = Off("Debug");
            var t = g.AddComponent<Text>();
            var s = Build.Set(g.AddComponent<DebugScreen>(), "text", t);
            g.SetActive(true);
            return s;
        }
        var first = NewScreen();
        DebugScreen.Set("x {0}", 5);
        DebugScreen.Push("y");
        var text = first.GetComponent<Text>();
        Assert.Equal("\n<b><i>[1]</i></b> x 5\n<b><i>[2]</i></b> y", text.text);
        UnityEngine.Object.Destroy(first.gameObject);
        EngineLoop.Frame();
        var second = NewScreen();
        // Clear resets the numbering, and a screen made after the first is destroyed shows the new
        // entries.
        DebugScreen.Clear();
        DebugScreen.Push("z");
        Assert.Equal("\n<b><i>[1]</i></b> z", second.GetComponent<Text>().text);
    }

    [Fact]
    public void SceneLoaders_LoadAndUnloadScenes()
    {
        SceneManager.RegisterScene("Island", () => new GameObject("IslandRoot"));
        SceneManager.RegisterScene("Cove", () => new GameObject("CoveRoot"));
        var log = new List<string>();
        var loader = new GameObject("Loader").AddComponent<SceneLoader>();
        foreach (var e in new[] { "onBegin", "onFinished", "onFailed", "onEnd", "onFinishedUnload" })
        {
            string tag = e;
            Build.Get<UnityEvent>(loader, e).AddListener(() => log.Add(tag));
        }
        // onBegin fires within the Load call. onFinished and onEnd come only while the load is
        // polled, within 2.5 s.
        loader.Load("Island", LoadSceneMode.Additive);
        Assert.Equal(new[] { "onBegin" }, log);
        EngineLoop.RunFor(2.5f);
        Assert.Equal(new[] { "onBegin", "onFinished", "onEnd" }, log);
        Assert.True(loader.Success);
        Assert.Equal(1f, loader.Progress);
        var root = loader.Scene.GetRootGameObjects()[0];
        // Unload raises onFinishedUnload after a frame and destroys the scene's root.
        loader.Unload("Island");
        EngineLoop.Frame();
        Assert.Equal("onFinishedUnload", log[3]);
        Assert.False(root);

        var g = Off("LevelLoader");
        var simple = g.AddComponent<LevelLoaderSimple>();
        // loadLevelIndex 1 selects Cove. Island, unloaded earlier, stays unloaded.
        Build.Set(simple, "levelNames", new List<string> { "Island", "Cove" }, "loadLevelIndex", 1);
        g.SetActive(true);
        EngineLoop.RunFor(0.2f);
        Assert.True(SceneManager.GetSceneByName("Cove").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Island").isLoaded);

        // An unload (of a scene that is not there) while a load is polled: the fields and events stay the unload's.
        loader.Load("Island", LoadSceneMode.Additive);
        loader.Unload("Reef");
        EngineLoop.RunFor(2.5f);
        // The last event is still onBegin, with Success false and Progress 0.
        Assert.Equal(("onBegin", false, 0f), (log[log.Count - 1], loader.Success, loader.Progress));
    }

    [Fact]
    public void MapFlag_ShowsOnTheMapOnceLevel1IsFinished()
    {
        // Menu boots twice to get past the first start, then opens the map. The flag is the object
        // activated by the first progression trigger.
        Menu("click Play", "wait 3");
        var flag = UnityEngine.Object.FindObjectOfType<ProgressionTriggers>().triggers[0].activate;
        Assert.False(flag.activeSelf);
        Run("click Island1", "wait 3");
        Svc<LevelService>().LevelGraph.SetLevelFinished(1, true);
        // Leaving the level reloads the map, whose triggers now see level 1 as finished and show
        // the flag.
        Run("click QuitLevel", "click QuitYes", "wait 3");
        Assert.True(flag.activeInHierarchy);
    }
}
