/*
 * Stands in as a queue service: Init waits half a second, logging before and after, then reports
 * success.
 */
#region Using Directives

using System.Collections;

using UnityEngine;

#endregion Using Directives

namespace GarsaZo.ServiceLoader
{
   public class NeedInitDummyService : AbstractNeedInitService
   {
      public override string Name
      {
         get
         {
            return "NeedInitDummyService";
         }
      }

      public override void Close()
      {

      }

      public override IEnumerator Init()
      {
         Debug.Log("NeedInitDummyService.Init() - Start");
         yield return new WaitForSeconds(0.5f);
         Debug.Log("NeedInitDummyService.Init() - End");
         // Invoking initFinished is the only signal the queue waits for before it starts the next
         // service.
         initFinished.Invoke(this, true);
      }
   }
}
