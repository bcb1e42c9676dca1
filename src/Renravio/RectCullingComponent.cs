/*
 * Wraps a RectCulling built by Init. Each UpdateCulling runs one culling pass, then raises
 * onRectAppeared and onRectDisappeared once per changed rect id, passing the RectCulling along.
 * invokeAppearedFirst picks which group of events fires first. Before Init, UpdateCulling does
 * nothing and returns false.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Renravio
{
    public class RectCullingComponent : MonoBehaviour
    {
        [SerializeField]
        bool invokeAppearedFirst;
        public bool IsInitialized { get; private set; }
        RectCulling rectCulling;
        RectCulling.PhaseAxis firstPhaseAxis;

        [System.Serializable]
        public class OnRectDisappearedEvent : UnityEvent<RectCulling, int> { }
        [System.Serializable]
        public class OnRectAppearedEvent : UnityEvent<RectCulling, int> { }

        [SerializeField]
        OnRectDisappearedEvent onRectDisappeared;
        [SerializeField]
        OnRectAppearedEvent onRectAppeared;

        public RectCulling RectCulling { get {return this.rectCulling;}}

        public void Init(SortedRects sortedRects, int initialVisibleRectCount, RectCulling.PhaseAxis preferredFirstPhaseAxis)
        {
            this.rectCulling = new RectCulling(sortedRects, initialVisibleRectCount, preferredFirstPhaseAxis);
            this.IsInitialized = true;
        }

        void InvokeOnRectDisappeared()
        {
            foreach (var i in this.rectCulling.IterDisappearedRects())
            {
                // The iterators read state from the rectCulling.Update call in UpdateCulling, so
                // these helpers only run after it.
                this.onRectDisappeared.Invoke(this.RectCulling, i);
            }
        }
        void InvokeOnRectAppeared()
        {
            foreach (var i in this.rectCulling.IterAppearedRects())
            {
                this.onRectAppeared.Invoke(this.RectCulling, i);
            }
        }

        public bool UpdateCulling(Rect screenRect)
        {
            if(!this.IsInitialized)
            {
                return false;
            }

            this.rectCulling.Update(screenRect);

            if(this.invokeAppearedFirst)
            {
                this.InvokeOnRectAppeared();
                this.InvokeOnRectDisappeared();
            }
            else
            {
                this.InvokeOnRectDisappeared();
                this.InvokeOnRectAppeared();
            }
            
            // Returns true whenever initialized, whatever rectCulling.Update reported.
            return true;
        }
    }
}
