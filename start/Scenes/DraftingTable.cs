/*
 * Builds the drafting table's parts around the Drawing and DrawingController already on the table
 * object: pointer forwarding, the tool ring menu, the primitive, grid and magnifier setup, the
 * tool bar, the instructions view, the digging screen and the item popup. Prefabs (primitives,
 * grid line, instruction block) go into a holder and are handed to the Drawing or to their
 * controllers through Build.Set. Buttons and panels are placed in world units beside the board.
 * The Item screen is pushed and popped through the GameScreenService, which must be registered
 * before Build runs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Candlelight.UI;
using GarsaZo.ServiceLoader;
using GarsaZo.UI;
using SmoothMoves;
using Renravio;
using Renravio.Levels;
using Renravio.Levels.Renderer;
using Renravio.Services;
using Renravio.UI;
using Renravio.UI.Controllers;
using B = Build;

// The drafting table as the level frame holds it, around the Drawing and DrawingController the
// frame made: the EventTrigger passing the table's pointer events on, the ring menu (RadialLayout,
// RingMenuConnector, a close button), the primitive prefabs with their renderer and collider
// observers, grid, magnifier (its blender's animator and material); the tool bar (erazer toggle, help), the instructions panel, the
// digging screen and the item popup. UI sits beside the board (world units, board at the origin).
public static class DraftingTable
{
    // The listener the editor stores on a block's link event (Instantiate copies no runtime ones).
    public class BlockLinks : MonoBehaviour
    {
        /// <summary>
        /// Needs a HyperText among the children and an InstructionBlockItem on the same object, as
        /// the InstructionBlock prefab below has; it runs on each instantiated block.
        /// </summary>
        void Awake() => GetComponentInChildren<HyperText>().ClickedLink.AddListener(GetComponent<InstructionBlockItem>().OnHyperlinkClicked);
    }

    /// <summary>
    /// A square button, 0.08 world units wide, at the given anchored position; the tool bar, the
    /// digging screen and the item popup all use it.
    /// </summary>
    static Button Button(Transform parent, string name, float x, float y)
    {
        var b = B.Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        var r = (RectTransform)b.transform;
        r.anchoredPosition = new Vector2(x, y);
        r.sizeDelta = new Vector2(0.08f, 0.08f);
        return b;
    }

    /// <summary>
    /// A named child with a SpriteRenderer, used as a point or centre visual.
    /// </summary>
    static Transform Dot(GameObject g, string name) => B.Obj(name, g.transform, typeof(SpriteRenderer)).transform;

    // A primitive prefab: the primitive, its renderer observer (with its LineRenderer) and its collider observer.
    static GameObject Shape(Transform holder, string name, params Type[] components)
    {
        var g = B.Obj(name, holder, components);
        var line = g.GetComponent<LineRenderer>();
        // Only prefabs with a LineRenderer are affected; their points are then read in the
        // prefab's local space.
        if (line) line.useWorldSpace = false;
        return g;
    }

    static Line Segment(Transform holder, string name, Type renderer, Type collider)
    {
        var g = Shape(holder, name, typeof(Line), renderer, collider);
        // The renderer's two point visuals are the From and To dots, in that order.
        B.Set(g.GetComponent(renderer), "pointVisuals", new[] { Dot(g, "From"), Dot(g, "To") });
        return g.GetComponent<Line>();
    }

    public static void Build(GameObject table, Transform canvas)
    {
        var screens = ServiceLocator.Instance.GetService<GameScreenService>();
        var t = table.transform;
        // Both components must already be on the table; this method only wires things around them.
        var drawing = table.GetComponent<Drawing>();
        var dc = table.GetComponent<DrawingController>();
        var trigger = table.AddComponent<EventTrigger>();
        // global:: is needed because, inside this method, the name Build means the method itself,
        // not the Build class; B is the same class under its alias.
        void On(EventTriggerType id, UnityAction<BaseEventData> a) => global::Build.On(trigger, id, a);
        On(EventTriggerType.PointerEnter, dc.OnPointerEnter);
        On(EventTriggerType.PointerExit, dc.OnPointerExit);
        On(EventTriggerType.PointerDown, dc.OnPointerDown);
        On(EventTriggerType.Drag, dc.OnDrag);
        On(EventTriggerType.PointerUp, dc.OnPointerUp);

        // Ring menu: the tool buttons (and a close button) on a circle around the menu's grid point.
        var menu = t.Find("ToolMenu").gameObject;
        // The close button is added before the loop, so every menu child, the close button
        // included, gets an Image of 0.08 by 0.08.
        B.Add<ToolButton>("CloseMenuTool", menu.transform).tool = DrawingTools.CloseMenu;
        foreach (Transform b in menu.transform)
            ((RectTransform)b.gameObject.AddComponent<Image>().transform).sizeDelta = new Vector2(0.08f, 0.08f);
        // The Show and Hide triggers lead, from a null source state, to the Shown and Hidden
        // states; Hidden is 0.2 long.
        var ringAnimator = menu.AddComponent<Animator>();
        ringAnimator.AddState("Hidden", 0.2f);
        ringAnimator.AddTransition(null, "Shown", "Show");
        ringAnimator.AddTransition(null, "Hidden", "Hide");
        // The layout places the buttons on a circle of radius 0.15 with a 90-degree angle offset;
        // the connector drives it together with the animator.
        var ring = B.Set(menu.AddComponent<RingMenuConnector>(), "ringLayout", B.Set(menu.AddComponent<RadialLayout>(), "angleOffset", 90f, "radius", 0.15f),
            "ringAnimator", ringAnimator);
        ((RectTransform)menu.transform).sizeDelta = Vector2.zero;
        // Grid snapping uses thresholds from 0.3 to 0.7 and a maximum delta of 0.1.
        B.Set(dc, "showMagnifierDelayTime", 0.2f, "hideMagnifierDelayTime", 0.2f, "gridSnapThresholdMin", 0.3f, "gridSnapThresholdMax", 0.7f,
            "gridSnapMaxDelta", 0.1f, "timeUntilDragDelay", 0.5f, "dragDelayTime", 0.1f);
        B.Get<UnityEvent>(dc, "onToolMenuOpened").AddListener(ring.Show);

        var holder = B.PrefabHolder("DraftingPrefabs");
        var circle = Shape(holder, "Circle", typeof(Circle), typeof(CircleRendererLineRenderer), typeof(CircleCollider));
        B.Set(circle.GetComponent<CircleRendererLineRenderer>(), "centerVisual", Dot(circle, "Center"));
        var point = Shape(holder, "Point", typeof(Primitive), typeof(PointRenderer), typeof(PointCollider));
        B.Set(point.GetComponent<PointRenderer>(), "pointVisual", Dot(point, "Dot"));
        // The Drawing gets one prefab per primitive kind: three segment kinds that differ only in
        // renderer and collider, plus the circle and the point.
        B.Set(drawing, "lineSegmentPrefab", Segment(holder, "LineSegment", typeof(LineSegmentRendererLineRenderer), typeof(LineSegmentCollider)),
            "halfLinePrefab", Segment(holder, "HalfLine", typeof(HalfLineRendererLineRenderer), typeof(HalfLineCollider)),
            "linePrefab", Segment(holder, "Line", typeof(LineRendererLineRenderer), typeof(LineCollider)),
            "circlePrefab", circle.GetComponent<Circle>(), "pointPrefab", point.GetComponent<Primitive>());
        // The grid line prefab draws in local space, and the Grid on the table is given it as its
        // line prefab.
        var gridLine = B.Add<LineRenderer>("GridLine", holder);
        gridLine.useWorldSpace = false;
        B.Set(B.Add<GridRendererLineRenderer>("Grid", t), "linePrefab", gridLine);
        var magnifier = B.Obj("Magnifier", t, typeof(RegisterMagnifierToService), typeof(MeshRenderer), typeof(Animator));
        magnifier.GetComponent<MeshRenderer>().sharedMaterial = new Material(null);
        magnifier.GetComponent<Animator>().AddParameter("isVisible", AnimatorControllerParameterType.Bool);
        // The blender is pointed at the same MeshRenderer as the new material, with _Color as its
        // shader colour property.
        B.Set(magnifier.AddComponent<Schatzaffe.UI.MagnifierBlender>(), "meshRenderer", magnifier.GetComponent<MeshRenderer>(), "shaderPropColor", "_Color");

        // Tool bar: erazer toggle (shown while there are shapes), help button, and the level slide wiring them.
        var bar = canvas.Find(GameScreenEnum.UITools.ToString());
        var erazer = Button(bar, "ErazerButton", 0.5f, 0.1f);
        // The On image lies over the erazer button with raycasting off, so clicks still reach the
        // button.
        var on = B.Add<Image>("On", erazer.transform);
        on.raycastTarget = false;
        var toggle = B.Set(erazer.gameObject.AddComponent<ToggleButton>(), "button", erazer, "invokeEventsOnStart", false, "toggleImage", on);
        erazer.onClick.AddListener(toggle.ToggleState);
        erazer.gameObject.AddComponent<RegisterErazerButton>();
        var help = Button(bar, "HelpButton", 0.5f, -0.1f);
        help.onClick.AddListener(help.gameObject.AddComponent<HelpController>().TryUsingHelpScreen);
        B.Set(help.gameObject.AddComponent<HelpButton>(), "helpButton", help);
        var slide = B.Set(B.Add<LevelSlideController>("LevelSlide", bar), "helpButton", help.gameObject);
        // The slide's item popup event pushes the Item screen; the ItemConfirm button below pops
        // it again.
        B.Get<UnityEvent>(slide, "onItemPopup").AddListener(() => screens.PushScreen(GameScreenEnum.Item));

        // Instructions: a scroll view whose content gets one InstructionBlockItem per block.
        var view = B.Obj("InstructionScroll", canvas.Find(GameScreenEnum.Instructions.ToString()), typeof(Image), typeof(ScrollRect));
        ((RectTransform)view.transform).anchoredPosition = new Vector2(-0.15f, 0.45f);
        ((RectTransform)view.transform).sizeDelta = new Vector2(1, 0.3f);
        var scroll = view.GetComponent<ScrollRect>();
        // Only vertical scrolling is allowed; the content is 0.6 tall inside a view 0.3 tall,
        // twice its height.
        scroll.horizontal = false;
        scroll.content = B.Add<RectTransform>("Content", view.transform);
        scroll.content.sizeDelta = new Vector2(1, 0.6f);
        // The block prefab sits in the prefab holder; the painter gets it, plus the scroll content
        // as the frame for the blocks.
        var block = B.Add<InstructionBlockItem>("InstructionBlock", holder);
        var text = B.Add<HyperText>("Text", block.transform);
        text.raycastTarget = false;
        block.gameObject.AddComponent<BlockLinks>();
        B.Set(block, "text", text, "crossOut", B.Obj("CrossOut", block.transform, typeof(RectTransform)));
        var painter = B.Set(view.AddComponent<LvlInstructionPainter>(), "instructionBlockPrefab", block, "instructionsFrame", scroll.content);
        B.Set(B.Add<InstructionsController>("InstructionsController", canvas), "lvlInstructionPainter", painter, "instructionScrollRect", scroll,
            "instructionLocaPrefix", "Instructions/");

        // Digging screen: the content (with its BoneAnimation) hides itself until a dig plays a clip.
        var dig = B.Obj("DiggingScreen", canvas, typeof(RectTransform));
        var content = B.Obj("DiggingContent", dig.transform, typeof(RectTransform), typeof(BoneAnimation), typeof(DiggingScreenContent));
        B.Text(content.transform, "Digging ...");
        var bones = content.GetComponent<BoneAnimation>();
        // These four clip names are the ones the controller below is given and the ones
        // AudioContent.Digging puts triggers on, so all three must agree.
        foreach (var clip in new[] { "Treasure", "LastTreasure", "Trash", "Fallback" }) bones.AddClip(clip, 1);
        AudioContent.Digging(bones);
        B.Set(dig.AddComponent<DiggingScreenController>(), "confirmationButton", Button(dig.transform, "DiggingConfirm", 0.5f, -0.3f),
            "trashAnimationNames", new[] { "Trash" }, "treasureAnimationName", "Treasure", "lastLevelTreasureAnimationName", "LastTreasure",
            "fallbackTrashAnimationName", "Fallback", "forcedAnimationStopFps", 1);

        // Item popup: the found item's title, description and sprite until confirmed.
        var popup = B.Add<RectTransform>("ItemPopup", B.Screen(canvas, GameScreenEnum.Item, "Overlay").transform);
        var items = B.Set(popup.gameObject.AddComponent<NewItemController>(), "titleText", B.Text(popup, ""), "descriptionText", B.Text(popup, ""),
            "image", B.Add<Image>("ItemImage", popup));
        items.image.raycastTarget = false;
        var ok = Button(popup, "ItemConfirm", 0.5f, 0.35f);
        ok.onClick.AddListener(items.OnItemConfirmed);
        // Confirming both notifies the item controller and pops the Item screen that onItemPopup
        // pushed.
        ok.onClick.AddListener(() => screens.PopScreen(GameScreenEnum.Item));
    }
}
