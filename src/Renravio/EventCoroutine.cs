/*
 * Runs one coroutine at a time on this MonoBehaviour, raising onBegin before it starts and onEnd
 * when it finishes or is stopped. A wrapper coroutine starts the inner enumerator as a separate
 * coroutine and waits for it, so End can stop both. internalEnumerator is set when a run begins
 * and cleared when it ends, and IsRunning and the guards in Begin and End test it. Subclasses can
 * override InternalCoroutine to supply the default body, which is otherwise empty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Renravio
{
    public class EventCoroutine : MonoBehaviour
    {
        private IEnumerator internalEnumerator  = null;
        private Coroutine internalCoroutine     = null;
        private Coroutine wrapperCoroutine      = null;

        [SerializeField] public UnityEvent onBegin = new UnityEvent();
        [SerializeField] public UnityEvent onEnd = new UnityEvent();
        private WaitForUnityEvent waitForEvent = new WaitForUnityEvent {};

        public bool IsRunning   { get { return internalEnumerator != null; } }

        protected virtual IEnumerator InternalCoroutine()
        {
            yield break;
        }

        public bool Begin()
        {
            if (internalEnumerator == null)
                return Begin(InternalCoroutine());

            return false;
        }

        public bool Begin(IEnumerator enumerator)
        {
            if (internalEnumerator == null && enumerator != null)
            {
                internalEnumerator = enumerator;
                wrapperCoroutine = StartCoroutine(WrapperCoroutine());
                return true;
            }
            return false;
        }

        public bool End()
        {
            if (internalEnumerator == null)
                return false;

            // The wrapper is stopped first, so it cannot resume, run its own cleanup and raise
            // onEnd a second time.
            StopCoroutine(wrapperCoroutine);
            if (internalCoroutine != null)
                StopCoroutine(internalCoroutine);
            internalCoroutine = null;
            internalEnumerator = null;

            onEnd.Invoke();
            return true;
        }

        public void AttachToEvent(UnityEvent triggerEvent)
        {
            waitForEvent.Attach(triggerEvent);
        }

        /// <summary>
        /// The same waitForEvent object is reused for every wait; a new one is not created per
        /// call.
        /// </summary>
        public WaitForUnityEvent WaitForEvent(UnityEvent triggerEvent)
        {
            AttachToEvent(triggerEvent);
            return waitForEvent.Yield();
        }

        public WaitForUnityEvent WaitForEvent()
        {
            return waitForEvent.Yield();
        }

        private IEnumerator WrapperCoroutine()
        {
            onBegin.Invoke();

            internalCoroutine = StartCoroutine(internalEnumerator);
            yield return internalCoroutine;
            internalCoroutine       = null;

            internalEnumerator      = null;

            onEnd.Invoke();
        }
    }
}
