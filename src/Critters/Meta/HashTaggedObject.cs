/*
 * Keeps tags as Animator.StringToHash integers. Awake builds them from the inspector's tagStrings,
 * and OnValidate rebuilds them after inspector edits. Lookups hash the query and compare integers.
 * AddTag and RemoveTag change only the hash list, so runtime changes never reach tagStrings and
 * are lost when OnValidate rebuilds. Two strings with the same hash count as one tag.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Critters.Meta
{
   public class HashTaggedObject : MonoBehaviour, ITaggedObject
   {
      #region Fields
      [SerializeField]
      private List<string> tagStrings;
      private List<int> hashTags;
      #endregion Fields

      #region Methods

      private void Awake()
      {
         hashTags = new List<int>();
         foreach(var tag in tagStrings)
         {
            hashTags.Add(Animator.StringToHash(tag));
         }
      }

      protected void OnValidate()
      {
         Awake();
      }

      public bool HasTag(string tag)
      {
         return hashTags.Contains(Animator.StringToHash(tag));
      }

      public void AddTag(string tag)
      {
         var hashTag = Animator.StringToHash(tag);
         if(!hashTags.Contains(hashTag))
         {
            hashTags.Add(hashTag);
         }
      }

      public void RemoveTag(string tag)
      {
         var hashTag = Animator.StringToHash(tag);
         if (hashTags.Contains(hashTag))
         {
            hashTags.Remove(hashTag);
         }
      }
      #endregion Methods
   }
}
