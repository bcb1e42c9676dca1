/*
 * Lets a coroutine yield until an event has fired since the previous check. EventHandler counts
 * firings, and keepWaiting turns the count since its last read into EventCount. WaitForUnityEvent
 * subscribes EventHandler to a UnityEvent and unsubscribes it on Clear or on re-attach.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Renravio
{
    public class WaitForEvent : CustomYieldInstruction
    {
        int lastEvent = 0;
        int curEvent = 0;
        int eventCount = 0;

        public int EventCount { get { return eventCount; } }

        /// <summary>
        /// Each read consumes the pending firings: two events between reads give EventCount 2 and
        /// end the wait, and the next read gives 0 and waits again.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                eventCount = curEvent - lastEvent;
                lastEvent = curEvent;
                return eventCount == 0;
            }
        }

        public void EventHandler()
        {
            curEvent++;
        }

        public void Clear()
        {
            lastEvent = curEvent = eventCount = 0;
        }

        public WaitForEvent Yield()
        {
            Reset();
            return this;
        }
    }

    public class WaitForUnityEvent : WaitForEvent
    {
        UnityEvent triggerEvent = null;

        public WaitForUnityEvent() { }

        public WaitForUnityEvent(UnityEvent triggerEvent)
        {
            Attach(triggerEvent);
        }

        public void Attach(UnityEvent triggerEvent)
        {
            Clear();
            if (triggerEvent != null)
            {
                this.triggerEvent = triggerEvent;
                triggerEvent.AddListener(EventHandler);
            }
        }

        /// <summary>
        /// Hides rather than overrides the base Clear, so a call through a WaitForEvent reference
        /// skips the unsubscribe.
        /// </summary>
        public new void Clear()
        {
            if (triggerEvent != null)
                triggerEvent.RemoveListener(EventHandler);
            triggerEvent = null;
            base.Clear();
        }

        public new WaitForUnityEvent Yield()
        {
            Reset();
            return this;
        }
    }
}
