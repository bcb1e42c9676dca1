/*
 * A Button that also raises serializable events for click, press and release, each carrying the
 * PointerEventData. Every override calls the Button base first, so Button's transition, selection
 * and onClick behaviour runs before these listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GarsaZo.UI
{
   [AddComponentMenu("UI/Button More Events")]
   public class ButtonMoreEvents : Button
   {
      #region Fields
      public PointerEvent onPointerClick;
      public PointerEvent onPointerDown;
      public PointerEvent onPointerUp;
      #endregion Fields

      #region Types
      /// <summary>
      /// A non-generic subclass, so that Unity can serialize the event and show it in the
      /// inspector.
      /// </summary>
      [System.Serializable]
      public class PointerEvent : UnityEvent<PointerEventData>
      {
      }
      #endregion Types

      #region Methods
      public override void OnPointerClick(PointerEventData eventData)
      {
         base.OnPointerClick(eventData);
         onPointerClick.Invoke(eventData);
      }

      public override void OnPointerDown(PointerEventData eventData)
      {
         base.OnPointerDown(eventData);
         onPointerDown.Invoke(eventData);
      }

      public override void OnPointerUp(PointerEventData eventData)
      {
         base.OnPointerUp(eventData);
         onPointerUp.Invoke(eventData);
      }
      #endregion Methods
   }
}
