/*
 * An EventTrigger that first runs its own trigger entries for an event. It then raycasts at the
 * pointer and forwards the same event to every EventTriggerClient on any hit object. The
 * EventSystem delivers an event to a single target, so this lets objects under the proxy react
 * too. Each override keeps the same order: the base handler, then a fresh client search, then the
 * clients in raycast order.
 */
using System.Collections.Generic;

using UnityEngine.EventSystems;

namespace GarsaZo.UI
{
   public class EventTriggerProxy : EventTrigger
   {
      #region Fields
      /// <summary>
      /// Reused across calls; RaycastAll clears and refills it each time.
      /// </summary>
      private List<RaycastResult> results = new List<RaycastResult>();
      /// <summary>
      /// Rebuilt on every event, so it only ever holds the clients from the latest raycast.
      /// </summary>
      private List<EventTriggerClient> clients = new List<EventTriggerClient>();
      #endregion Fields

      #region Methods
      public override void OnBeginDrag(PointerEventData eventData)
      {
         base.OnBeginDrag(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnBeginDrag(eventData);
         }
      }

      /// <summary>
      /// The raycast uses the current pointer position. A drag therefore reaches the clients under
      /// the pointer now, not those where the drag began, and the set can change from one frame to
      /// the next.
      /// </summary>
      public override void OnDrag(PointerEventData eventData)
      {
         base.OnDrag(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnDrag(eventData);
         }
      }

      /// <summary>
      /// Clients under the drop point receive the drop, whether or not they took part in the drag.
      /// </summary>
      public override void OnDrop(PointerEventData eventData)
      {
         base.OnDrop(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnDrop(eventData);
         }
      }

      public override void OnEndDrag(PointerEventData eventData)
      {
         base.OnEndDrag(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnEndDrag(eventData);
         }
      }

      public override void OnInitializePotentialDrag(PointerEventData eventData)
      {
         base.OnInitializePotentialDrag(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnInitializePotentialDrag(eventData);
         }
      }

      public override void OnPointerClick(PointerEventData eventData)
      {
         base.OnPointerClick(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnPointerClick(eventData);
         }
      }

      public override void OnPointerDown(PointerEventData eventData)
      {
         base.OnPointerDown(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnPointerDown(eventData);
         }
      }

      public override void OnPointerEnter(PointerEventData eventData)
      {
         base.OnPointerEnter(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnPointerEnter(eventData);
         }
      }

      /// <summary>
      /// Clients are found by where the pointer is now, so an object being left may no longer be
      /// hit and then misses the exit.
      /// </summary>
      public override void OnPointerExit(PointerEventData eventData)
      {
         base.OnPointerExit(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnPointerExit(eventData);
         }
      }

      public override void OnPointerUp(PointerEventData eventData)
      {
         base.OnPointerUp(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnPointerUp(eventData);
         }
      }

      public override void OnScroll(PointerEventData eventData)
      {
         base.OnScroll(eventData);
         GetEventTriggerClients(eventData);
         for (int i = 0; i < clients.Count; i++)
         {
            clients[i].OnScroll(eventData);
         }
      }

      protected void GetEventTriggerClients(PointerEventData eventData)
      {
         // RaycastAll queries every active raycaster and sorts the hits topmost first, which sets
         // the order in which clients are called.
         EventSystem.current.RaycastAll(eventData, results);
         clients = new List<EventTriggerClient>();
         EventTriggerClient client;
         for (int i = 0; i < results.Count; i++)
         {
            // Only the hit object itself is checked, not its parents; the proxy's own object
            // counts if it is hit and has a client.
            client = results[i].gameObject.GetComponent<EventTriggerClient>();
            if (client != null)
            {
               clients.Add(client);
            }
         }
      }
      #endregion Methods
   }
}
