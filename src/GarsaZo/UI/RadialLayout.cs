/*
 * Places every direct child of this RectTransform evenly on a circle of the given radius, starting
 * at angleOffset degrees, in edit mode as well as play mode. Awake and Reset gather the children
 * into items, adding a RadialLayoutItem where missing, and lay them out.
 * OnTransformChildrenChanged rebuilds items when children change, and OnValidate re-lays the
 * cached items after inspector edits.
 */
using UnityEngine;

namespace GarsaZo.UI
{
   [RequireComponent(typeof(RectTransform)), ExecuteInEditMode]
   public class RadialLayout : MonoBehaviour
   {
      #region Fields
      [SerializeField]
      [Range(0f, 360f)]
      private float angleOffset;
      private RectTransform rectTransform;
      /// <summary>
      /// Number of cached items; CalculateLayout spaces the circle by this count, not by the live
      /// child count.
      /// </summary>
      private int itemCount;
      [SerializeField]
      private float radius = 100;
      private RadialLayoutItem[] items = new RadialLayoutItem[0];
      #endregion Fields

      #region Methods
      #region Event-Methods
      public void Reset()
      {
         Init();
      }

      public void Awake()
      {
         Init();
      }

      private void Init()
      {
         rectTransform = GetComponent<RectTransform>();
         Repopulate();
         CalculateLayout();
      }

      protected void OnValidate()
      {
         CalculateLayout();
      }

      public void OnTransformChildrenChanged()
      {
         // The foreach casts each child to RectTransform, so every child must have one; inactive
         // children are enumerated too.
         int newCount = rectTransform.childCount;
         GameObject[] children = new GameObject[newCount];
         int index = 0;
         foreach (RectTransform child in rectTransform)
         {
            children[index] = child.gameObject;
            index++;
         }
         Debug.Log("OnTransformChildrenChanged oldCount: " + itemCount + ", newCount: " + newCount);
         // find new child = newly added item.
         // have to check position in array this way, because all other childs may have changed their index as well.
         bool found = false;
         if (children.Length > itemCount)
         {
            // Compares only the first itemCount slots, the size of the old array. For example,
            // cached [A, B, C] and children [A, X, B, C] differ at index 1, so X gets the
            // component.
            for (int i = 0; i < itemCount; i++)
            {
               if (children[i] != items[i].gameObject) // newly added item.
               {
                  AddRadialLayoutItemComponent(children[i]);
                  found = true;
                  break;
               }
            }
            if (!found)
            {
               // With no mismatch in the old range, the last child is taken as the new one.
               AddRadialLayoutItemComponent(children[newCount - 1]); // at the end of the childlist.
            }

            // otherwise an item was removed from the rectTransform list, nothing to add.
         }

         // update items.
         itemCount = newCount;
         items = new RadialLayoutItem[itemCount];
         for (int i = 0; i < itemCount; i++)
         {
            items[i] = children[i].GetComponent<RadialLayoutItem>();
         }
         CalculateLayout();
      }

      public void SetItemsActive(bool value)
      {
         for (int i = 0; i < items.Length; i++)
         {
            // An inactive item keeps its slot on the circle, since the layout counts it anyway.
            items[i].gameObject.SetActive(value);
         }
      }

      private void AddRadialLayoutItemComponent(GameObject item)
      {
         if (item.GetComponent<RadialLayoutItem>() == null)
         {
            item.AddComponent<RadialLayoutItem>();
         }
      }
      #endregion Event-Methods

      private void Repopulate()
      {
         int index = 0;
         itemCount = rectTransform.childCount;
         items = new RadialLayoutItem[itemCount];
         RadialLayoutItem layoutItem;
         foreach (RectTransform child in rectTransform)
         {
            layoutItem = child.GetComponent<RadialLayoutItem>();
            if (layoutItem != null)
            {
               items[index] = layoutItem;
               index++;
            }
            else
            {
               // Every child ends up with a RadialLayoutItem, so items has no empty slots and its
               // length equals the child count.
               AddRadialLayoutItemComponent(child.gameObject);
               items[index] = child.GetComponent<RadialLayoutItem>();
               index++;
            }
         }
      }

      public void CalculateLayout()
      {
         float angle = angleOffset / 180f * Mathf.PI;
         float angleItem;
         Vector2 position;
         for (int i = 0; i < itemCount; i++)
         {
            // Example: four items with offset 90 and radius 100 give angles of 90, 180, 270 and
            // 360 degrees. The positions are (0, 100), (-100, 0), (0, -100) and (100, 0), running
            // anticlockwise.
            angleItem = (float)i / itemCount * 2 * Mathf.PI + angle;
            position = new Vector2(Mathf.Cos(angleItem) * radius, Mathf.Sin(angleItem) * radius);
            // Positions are relative to each child's anchors, so those anchors set the circle's
            // centre.
            items[i].GetComponent<RectTransform>().anchoredPosition = position;
         }
      }
      #endregion Methods
   }
}
