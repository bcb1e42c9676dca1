/*
 * Marks a child as a RadialLayout item and is added automatically when missing. It holds no state,
 * and Reset and Awake both call an empty Init.
 */
using UnityEngine;

namespace GarsaZo.UI
{
   [RequireComponent(typeof(RectTransform))]
   public class RadialLayoutItem : MonoBehaviour
   {
      #region Methods
      #region EventMethods
      public void Reset()
      {
         Init();
      }

      public void Awake()
      {
         Init();
      }
      #endregion EventMethods

      private void Init()
      {

      }
      #endregion Methods
   }

}
