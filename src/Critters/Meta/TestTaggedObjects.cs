/*
 * Runs the same tag workload on a TaggedObject and a HashTaggedObject. Awake builds
 * testStringCount strings. After delay seconds, Start's coroutine adds all of them to both
 * components, looks each one up, then removes each one. In every phase the string-list component
 * goes first and the hashed one second. HasTag results are discarded, so nothing is checked; the
 * calls only exercise the lookups.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Critters.Meta
{
   public class TestTaggedObjects : MonoBehaviour
   {
      #region Fields
      [SerializeField]
      private TaggedObject taggedObject;
      [SerializeField]
      private HashTaggedObject hashTaggedObject;
      /// <summary>
      /// With the default count of 1000, this holds "test number 0" up to "test number 999".
      /// </summary>
      private List<string> testTags;
      [SerializeField]
      private int testStringCount = 1000;
      [SerializeField]
      private float delay = 1.0f;
      #endregion Fields
      #region Methods
      private void Awake()
      {
         testTags = new List<string>();
         for (int i = 0; i < testStringCount; i++)
         {
            testTags.Add("test number " + i);
         }
      }

      private void Start()
      {
         StartCoroutine(TestAllDelayed());
      }

      public void TestAdd()
      {
         TestAddTagged();
         TestAddHashTagged();
      }

      public void TestHasTag()
      {
         TestHasTagged();
         TestHasHashTagged();
      }

      public void TestRemoveTag()
      {
         TestRemoveTagged();
         TestRemoveHashTagged();
      }

      /// <summary>
      /// Adding must come first, or the lookups miss and the removals find nothing. When the public
      /// phases are called separately, keeping this order is up to the caller.
      /// </summary>
      public void TestAll()
      {
         TestAdd();
         TestHasTag();
         TestRemoveTag();
      }

      private IEnumerator TestAllDelayed()
      {
         // The wait uses scaled game time, so it stretches or stops with Time.timeScale.
         yield return new WaitForSeconds(delay);
         TestAll();
      }

      private void TestAddTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            taggedObject.AddTag(testTags[i]);
         }
      }

      private void TestAddHashTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            hashTaggedObject.AddTag(testTags[i]);
         }
      }

      private void TestHasTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            taggedObject.HasTag(testTags[i]);
         }
      }

      private void TestHasHashTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            hashTaggedObject.HasTag(testTags[i]);
         }
      }

      private void TestRemoveTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            taggedObject.RemoveTag(testTags[i]);
         }
      }

      private void TestRemoveHashTagged()
      {
         for (int i = 0; i < testTags.Count; i++)
         {
            hashTaggedObject.RemoveTag(testTags[i]);
         }
      }
      #endregion Methods
   }
}
