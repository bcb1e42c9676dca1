/*
 * Forwards the EventSystem's begin-drag and end-drag callbacks on this object to two UnityEvents
 * set in the inspector. The PointerEventData is not passed on, so listeners receive no arguments.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Renravio
{
    public class DragEventListener : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
    {
        public class DragEvent : UnityEvent<PointerEventData> {}

        [SerializeField] public UnityEvent onBeginDrag;
        [SerializeField] public UnityEvent onEndDrag;

        public void OnBeginDrag (PointerEventData eventData)
        {
            this.onBeginDrag.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            this.onEndDrag.Invoke();
        }
    }
}
