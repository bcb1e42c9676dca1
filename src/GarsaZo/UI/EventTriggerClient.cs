/*
 * Holds eleven inspector-set EventTrigger.TriggerEvent fields, and each public method raises the
 * matching one with the given pointer data. The class implements none of the EventSystems handler
 * interfaces, so the EventSystem never calls these methods itself. EventTriggerProxy finds clients
 * by raycast and calls them, which lets an object beneath the event's receiver react as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GarsaZo.UI
{
   public class EventTriggerClient : MonoBehaviour
   {
      /// <summary>
      /// TriggerEvent is a UnityEvent of BaseEventData, so listeners get the PointerEventData as
      /// its base type and must cast it to read pointer details.
      /// </summary>
      [SerializeField]
      private EventTrigger.TriggerEvent onBeginDrag;
      [SerializeField]
      private EventTrigger.TriggerEvent onDrag;
      [SerializeField]
      private EventTrigger.TriggerEvent onDrop;
      [SerializeField]
      private EventTrigger.TriggerEvent onEndDrag;
      [SerializeField]
      private EventTrigger.TriggerEvent onInitializePotentialDrag;
      [SerializeField]
      private EventTrigger.TriggerEvent onPointerClick;
      [SerializeField]
      private EventTrigger.TriggerEvent onPointerDown;
      [SerializeField]
      private EventTrigger.TriggerEvent onPointerEnter;
      [SerializeField]
      private EventTrigger.TriggerEvent onPointerExit;
      [SerializeField]
      private EventTrigger.TriggerEvent onPointerUp;
      [SerializeField]
      private EventTrigger.TriggerEvent onScroll;

      public void OnBeginDrag(PointerEventData eventData)
      {
         onBeginDrag.Invoke(eventData);
      }

      public void OnDrag(PointerEventData eventData)
      {
         onDrag.Invoke(eventData);
      }

      public void OnDrop(PointerEventData eventData)
      {
         onDrop.Invoke(eventData);
      }

      public void OnEndDrag(PointerEventData eventData)
      {
         onEndDrag.Invoke(eventData);
      }

      public void OnInitializePotentialDrag(PointerEventData eventData)
      {
         onInitializePotentialDrag.Invoke(eventData);
      }

      public void OnPointerClick(PointerEventData eventData)
      {
         onPointerClick.Invoke(eventData);
      }

      public void OnPointerDown(PointerEventData eventData)
      {
         onPointerDown.Invoke(eventData);
      }

      public void OnPointerEnter(PointerEventData eventData)
      {
         onPointerEnter.Invoke(eventData);
      }

      public void OnPointerExit(PointerEventData eventData)
      {
         onPointerExit.Invoke(eventData);
      }

      public void OnPointerUp(PointerEventData eventData)
      {
         onPointerUp.Invoke(eventData);
      }

      /// <summary>
      /// A scroll arrives here with the proxy's pointer data, so the scroll amount is in
      /// eventData.scrollDelta.
      /// </summary>
      public void OnScroll(PointerEventData eventData)
      {
         onScroll.Invoke(eventData);
      }
   }
}
