/*
 * Receives click, press and release events through the EventSystem handler interfaces and raises
 * an inspector-set UnityEvent with no arguments for each. Unlike Button, it keeps no interactable,
 * selection or colour state. The handlers are virtual, so subclasses can add behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonDontCatchEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
   #region Fields
   [SerializeField]
   private UnityEvent onClick;
   [SerializeField]
   private UnityEvent onPointerDown;
   [SerializeField]
   private UnityEvent onPointerUp;
   #endregion Fields

   #region Properties
   public UnityEvent OnClickEvent
   {
      get
      {
         return onClick;
      }
   }

   public UnityEvent OnPointerDownEvent
   {
      get
      {
        return onPointerDown;
      }
   }

   public UnityEvent OnPointerUpEvent
   {
      get
      {
         return onPointerUp;
      }
   }
   #endregion Properties

   #region Methods
   /// <summary>
   /// The PointerEventData is not passed on, so listeners learn only that the event happened.
   /// </summary>
   public virtual void OnPointerClick(PointerEventData eventData)
   {
      onClick.Invoke();
   }
   public virtual void OnPointerDown(PointerEventData eventData)
   {
      onPointerDown.Invoke();
   }
   public virtual void OnPointerUp(PointerEventData eventData)
   {
      onPointerUp.Invoke();
   }
   #endregion Methods
}
