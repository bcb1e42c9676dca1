/*
 * Checks that the service init queue starts its services one after another, reports each one,
 * registers only those that report success with the service locator, and then signals that all are
 * done. Each probe's Init yields one frame, appends to the static Log and then raises initFinished
 * with its ok flag. The constructor attaches two listeners to the queue's per-service finished
 * event: a registrar and a logger. So a service reaches the locator only through that event. Log
 * is static and shared, which is why the constructor clears it for every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GarsaZo.ServiceLoader;
using UnityEngine;
using Xunit;

namespace CoreTests
{
    // A service that takes one frame to init and reports `ok`; its steps go to Log.
    public abstract class Probe : AbstractNeedInitService
    {
        /// <summary>
        /// Static, so entries from every probe and from the test listeners land in one list in the
        /// order they happened.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        public bool ok = true;
        public override string Name => GetType().Name;
        public override void Close() { }
        public override IEnumerator Init()
        {
            Log.Add("init " + Name);
            yield return null;
            // Raised only after the yielded frame; a false ok here keeps the service out of the
            // locator through the registrar listener.
            initFinished.Invoke(this, ok);
        }
        public override void AfterAllInitialized() => Log.Add("after " + Name);
    }
    public class ProbeA : Probe { }
    public class ProbeB : Probe { }

    // J1: NeedInitServiceQueue with RegisterServiceToServiceLocator, as the init scene joins them.
    public class ServiceQueueTests : World
    {
        readonly GameObject go;
        readonly NeedInitServiceQueue queue;

        public ServiceQueueTests()
        {
            Probe.Log.Clear();
            go = new GameObject("Services");
            queue = go.AddComponent<NeedInitServiceQueue>();
            // Build.Get looks up the queue's event by its field name; registration in the locator
            // depends on this listener being attached.
            Build.Get<InitEvent>(queue, "singleServiceInitFinished").AddListener(go.AddComponent<RegisterServiceToServiceLocator>().Register);
            Build.Get<InitEvent>(queue, "singleServiceInitFinished").AddListener((s, ok) => Probe.Log.Add("done " + s.Name + " " + ok));
            // Logs whether the reported service is null; both tests expect "all True True" for a
            // full run, or no "all" entry at all.
            queue.AddInitFinishedListener((s, ok) => Probe.Log.Add("all " + (s == null) + " " + ok));
        }

        [Fact]
        public void LaunchInitialisesServicesInOrderRegistersTheGoodOnesAndFinishes()
        {
            var b = go.AddComponent<ProbeB>();
            b.ok = false;
            Build.Set(queue, "services", new List<AbstractNeedInitService> { go.AddComponent<NeedInitDummyService>(), go.AddComponent<ProbeA>(), b });
            go.AddComponent<LaunchNeedInitQueue>();

            // Nothing logs at 0.4 s. By 0.7 s the dummy's half second is over, and each probe then
            // needs one frame, so the whole run has finished.
            EngineLoop.RunFor(0.4f);
            Assert.Empty(Probe.Log); // the dummy waits half a second before the next starts
            EngineLoop.RunFor(0.3f);
            Assert.Equal(new[] { "done NeedInitDummyService True", "init ProbeA", "done ProbeA True", "init ProbeB",
                "done ProbeB False", "after ProbeA", "after ProbeB", "all True True" }, Probe.Log);

            var locator = ServiceLocator.Instance;
            // Locator indices follow the order of successful reports: the dummy gets 0 and ProbeA
            // gets 1. ProbeB reported false, so its index is -1 and GetService throws.
            Assert.Equal(0, locator.GetServiceIndex("NeedInitDummyService"));
            Assert.Equal(1, locator.GetServiceIndex<ProbeA>());
            Assert.Equal(-1, locator.GetServiceIndex("ProbeB"));
            Assert.Throws<Exception>(() => locator.GetService<ProbeB>());
        }

        [Fact]
        public void SingleInitReportsOnlyThatServiceAndFinishesNothing()
        {
            Build.Set(queue, "services", new List<AbstractNeedInitService> { go.AddComponent<ProbeA>(), go.AddComponent<ProbeB>() });
            // Init by name runs only the matching service. "Missing" and index 2 (past the end of
            // a two-service list) log nothing. No "after" or "all" lines appear, because single
            // inits don't finish the queue.
            queue.Init("ProbeB");
            queue.Init("Missing");
            queue.Init(2);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(new[] { "init ProbeB", "done ProbeB True" }, Probe.Log);
            Assert.Same(go.GetComponent<ProbeB>(), ServiceLocator.Instance.GetService<ProbeB>());

            // Index 0 is ProbeA, the first entry of the services list.
            queue.Init(0);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(new[] { "init ProbeB", "done ProbeB True", "init ProbeA", "done ProbeA True" }, Probe.Log);
        }
    }
}
