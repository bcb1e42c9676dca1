/*
 * Builds an inactive UI root with a view transform and a hidden stock slide that holds slides A, B
 * and C. B carries HideOtherSlides and C carries IsFullscreen. The tests check how focus moves
 * forward to children and back along the chain. Every slide logs its focus and regain events into
 * log, so the tests can compare the exact order of events. Build.Set assigns the root's stock,
 * baseTransform and rootSlide fields by name; the root slide is A.
 */
using System.Collections.Generic;
using Polylux;
using Polylux.Behaviours;
using UnityEngine;
using Xunit;

namespace CoreTests
{
    // J22: a Polylux UI root with a hidden stock of slides A, B (hides the others) and C (fullscreen).
    public class SlideTests : World
    {
        readonly UIRootContext root;
        readonly RectTransform view;
        readonly Slide stock, a, b, c;
        readonly List<string> log = new List<string>();

        public SlideTests()
        {
            // The root starts inactive so ShowRootSlide can be called before the root wakes, which
            // lets the test see that the request is deferred.
            var g = new GameObject("UIRoot", typeof(RectTransform));
            g.SetActive(false);
            root = g.AddComponent<UIRootContext>();
            view = Ui<RectTransform>("View", g.transform);
            stock = Ui<Slide>("Stock", g.transform);
            stock.gameObject.SetActive(false);
            a = Ui<Slide>("A", stock.transform);
            b = Ui<Slide>("B", stock.transform);
            b.gameObject.AddComponent<HideOtherSlides>();
            c = Ui<Slide>("C", stock.transform);
            c.gameObject.AddComponent<IsFullscreen>();
            foreach (var s in new[] { a, b, c })
            {
                // old is the slide that had focus before. A's first focus comes from Stock, which
                // is logged as "A focus from Stock".
                s.BeforeFocusEvent.AddListener(old => log.Add(s.name + " focus from " + old.name));
                s.BeforeRegainFocusEvent.AddListener(child => log.Add(s.name + " regains from " + child.name));
            }
            Build.Set(root, "stock", stock, "baseTransform", view, "rootSlide", a);
        }

        [Fact]
        public void SlidesSwitchToChildrenAndBackAlongTheChain()
        {
            var heard = a.gameObject.AddComponent<FocusCount>();
            root.ShowRootSlide(); // before Awake: shown once the root wakes
            Assert.Null(root.CurrentSlide);
            root.gameObject.SetActive(true);
            Assert.Same(a, root.CurrentSlide);
            Assert.Equal(1, heard.focused); // its behaviours hear the focus too
            Assert.Same(view, a.transform.parent);
            Assert.True(a.gameObject.activeInHierarchy);

            root.SwitchTo(b);
            b.SwitchTo(c);
            Assert.Same(c, root.CurrentSlide);
            // DistanceTo counts steps back along the focus chain C→B→A→Stock: 0 to itself, 1 to B,
            // 2 to A and 3 to Stock. It gives -1 when the target is not behind the slide, as in A
            // to C.
            Assert.Equal(new[] { 0, 1, 2, 3, -1 }, new[] { c.DistanceTo(c), c.DistanceTo(b), c.DistanceTo(a), c.DistanceTo(stock), a.DistanceTo(c) });

            // Going back over B raises regain events from the innermost slide outward: B regains
            // from C, then A regains from B. B ends up inactive, and C is put back under the
            // stock.
            c.SwitchBackTo(a);
            Assert.Same(a, root.CurrentSlide);
            Assert.Equal(new[] { "A focus from Stock", "B focus from A", "C focus from B", "B regains from C", "A regains from B" }, log);
            Assert.False(b.gameObject.activeInHierarchy);
            Assert.Same(stock.transform, c.transform.parent);

            a.SwitchBackTo(c); // not an ancestor: switches to it
            Assert.Same(c, root.CurrentSlide);
            // After the switch the chain is A→C, so C is one step from A.
            Assert.Equal(1, c.DistanceTo(a));
        }

        [Fact]
        public void HideOtherSlidesHidesWhileFocusedAndEscapeGoesBack()
        {
            root.gameObject.SetActive(true);
            root.ShowRootSlide();
            a.SwitchTo(b);
            // B hides the other slides while it has focus, so A is deactivated.
            Assert.False(a.gameObject.activeSelf);

            // C is given non-fullscreen anchors and offsets. On focus, IsFullscreen resets them to
            // anchors 0..1 and a zero offsetMax.
            var rt = (RectTransform)c.transform;
            rt.anchorMin = new Vector2(0.3f, 0.3f);
            rt.offsetMax = new Vector2(5, 5);
            b.SwitchTo(c);
            Assert.True(a.gameObject.activeSelf); // shown again while B is out of focus
            Assert.Equal(new Vector2(0, 0), rt.anchorMin);
            Assert.Equal(new Vector2(1, 1), rt.anchorMax);
            Assert.Equal(Vector2.zero, rt.offsetMax);

            c.SwitchBack();
            Assert.False(a.gameObject.activeSelf);
            Assert.Same(b, root.CurrentSlide);

            // One frame runs first so the slides are updating when the key press comes. Escape
            // then returns from B to A: A is shown again and B leaves the hierarchy.
            EngineLoop.Frame();
            GameHost.Execute("key Escape");
            Assert.Same(a, root.CurrentSlide);
            Assert.True(a.gameObject.activeSelf);
            Assert.False(b.gameObject.activeInHierarchy);
        }

        [Fact]
        public void EscapeClosesOnlyTheSlideInFocus()
        {
            var d = Ui<Slide>("D", stock.transform); // made after C: C updates before its parent D
            root.gameObject.SetActive(true);
            root.ShowRootSlide();
            a.SwitchTo(d);
            d.SwitchTo(c);

            EngineLoop.Frame();
            // With the chain A→D→C, Escape closes only C, the slide in focus. D gets focus back,
            // and A and D stay active under the view.
            GameHost.Execute("key Escape");
            Assert.Same(d, root.CurrentSlide);
            Assert.True(a.gameObject.activeSelf && d.gameObject.activeSelf);
            Assert.Same(view, a.transform.parent);
            Assert.False(c.gameObject.activeSelf);
        }

        // A slide behaviour that counts the focus it hears.
        public class FocusCount : AbstractSlideBehaviourAdapter
        {
            public int focused;
            public override void OnFocus(AbstractSlide oldFocus) => focused++;
        }

        [Fact]
        public void UIStartPutsACopyOfItsContextUnderItselfWithTheCamera()
        {
            // The prefab sits under an inactive holder from Off, so its components stay unwoken
            // until the copy is made.
            var prefab = Ui("Context", Off("Prefabs").transform);
            prefab.AddComponent<Canvas>();
            var context = Build.Set(prefab.AddComponent<UIRootContextNeedsCam>(), "stock", Ui<Slide>("Stock", prefab.transform));
            var cam = new GameObject("UICamera", typeof(Camera)).GetComponent<Camera>();
            var start = Build.Set(Ui<UIStart>("UIStart"), "rootContextPrefab", context, "uiCamera", cam);
            // LoadUIContext has to create a separate copy under the UIStart transform and assign
            // the given camera to the copy's Canvas.worldCamera.
            start.LoadUIContext();
            var made = start.GetComponentInChildren<UIRootContextNeedsCam>();
            Assert.NotSame(context, made);
            Assert.Same(start.transform, made.transform.parent);
            Assert.Same(cam, made.GetComponent<Canvas>().worldCamera);
        }
    }
}
