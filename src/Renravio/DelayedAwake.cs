/*
 * Splits initialization into an early step and a delayed step that subclasses override, each
 * returning whether it succeeded. Each Try method reruns its step only until it reports success,
 * then keeps returning true without calling it again. Awake attempts both steps, and later calls
 * to TryFullAwake can retry whichever one failed.
 */
using UnityEngine;

namespace Renravio
{
    public class DelayedAwake : MonoBehaviour
    {
        protected virtual bool OnEarlyAwake()    { return true; }
        protected virtual bool OnDelayedAwake()  { return true; }

        public bool EarlyAwakeDone   { get; protected set; }
        public bool DelayedAwakeDone { get; protected set; }

        protected bool TryEarlyAwake()
        {
            if (!EarlyAwakeDone)
            {
                EarlyAwakeDone = OnEarlyAwake();
            }
            return EarlyAwakeDone;
        }
        protected bool TryDelayedAwake()
        {
            if (!DelayedAwakeDone)
            {
                DelayedAwakeDone = OnDelayedAwake();
            }
            return DelayedAwakeDone;
        }
        protected bool TryFullAwake()
        {
            // The && short-circuits, so the delayed step is attempted only once the early step has
            // succeeded.
            if (TryEarlyAwake() && TryDelayedAwake())
                return true;

            return false;
        }

        void Awake()
        {
            TryFullAwake();
        }
    }
}
