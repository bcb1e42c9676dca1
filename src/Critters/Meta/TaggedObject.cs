/*
 * Keeps tags as an inspector-set string list with exact, case-sensitive matching; every check is a
 * linear scan.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Critters.Meta
{
   public class TaggedObject : MonoBehaviour, ITaggedObject
   {
      #region Fields
      [SerializeField]
      private List<string> tags;
      #endregion Fields

      #region Methods
      public bool HasTag(string tag)
      {
         return tags.Contains(tag);
      }

      public void AddTag(string tag)
      {
         // The HasTag check keeps this method from adding a duplicate to the list.
         if (!HasTag(tag))
         {
            tags.Add(tag);
         }
      }

      public void RemoveTag(string tag)
      {
         if (HasTag(tag))
         {
            tags.Remove(tag);
         }
      }
      #endregion Methods
   }
}
