/*
 * Drives a ring menu. Show and Hide fire Animator triggers, SetActive and SetInactive toggle the
 * ring's items and an optional input blocker, and the radial layout is recalculated every frame.
 */
using UnityEngine;
using GarsaZo.UI;

namespace Renravio.UI
{
    public class RingMenuConnector : MonoBehaviour
    {
        [SerializeField] private RadialLayout ringLayout;
        [SerializeField] private Animator ringAnimator;
        [SerializeField] private GameObject inputBlocker;

        [SerializeField] private string showTrigger = "Show";
        [SerializeField] private string hideTrigger = "Hide";
        [SerializeField] private AnimatorControllerParameter showParameter;
        
        private int showTriggerId;
        private int hideTriggerId;

        public void Show()
        {
            ringAnimator.SetTrigger(showTriggerId);
        }

        public void Hide()
        {
            ringAnimator.SetTrigger(hideTriggerId);
        }

        public void SetActive()
        {
            ringLayout.SetItemsActive(true);
            // Only the input blocker may be left unassigned; ringLayout is used without a check.
            if (inputBlocker != null) inputBlocker.SetActive(true);
        }

        public void SetInactive()
        {
            ringLayout.SetItemsActive(false);
            if (inputBlocker != null) inputBlocker.SetActive(false);
        }

        protected void Awake()
        {
            // Show and Hide use these hashes, so they rely on Awake having run.
            showTriggerId = Animator.StringToHash(showTrigger);
            hideTriggerId = Animator.StringToHash(hideTrigger);
        }

        protected void Update()
        {
            ringLayout.CalculateLayout();
        }
    }
}
