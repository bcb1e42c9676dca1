/*
 * Matches the init-finished listener signature and adds a service to the ServiceLocator singleton
 * only when it reports success.
 */
using UnityEngine;

namespace GarsaZo.ServiceLoader
{
   public class RegisterServiceToServiceLocator : MonoBehaviour
   {
      public void Register(INeedInitService service, bool initState)
      {
         if (initState)
         {
            ServiceLocator.Instance.Register(service);
         }
      }
   }
}
