/*
 * Starts the Init coroutines of an inspector-set list of services, either singly by name or index,
 * or all of them in list order, one at a time. InitAll starts the first service, and each finish
 * callback moves currentServiceIndex on and starts the next. Every finish is re-raised on
 * singleServiceInitFinished. After the last service, each service's AfterAllInitialized runs, then
 * initializationFinished fires.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GarsaZo.ServiceLoader
{
   public class NeedInitServiceQueue : AbstractNeedInitQueue, INeedInitQueue
   {
      #region Fields
      [SerializeField]
      private InitEvent initializationFinished;
      [SerializeField]
      private InitEvent singleServiceInitFinished;

      [SerializeField]
      private List<AbstractNeedInitService> services;
      /// <summary>
      /// Position of the service now initialising in the InitAll chain; it has meaning only while
      /// that chain runs.
      /// </summary>
      private int currentServiceIndex;
      #endregion Fields

      #region Properties
      public List<AbstractNeedInitService> Services
      {
         get
         {
            return services;
         }
      }
      #endregion Properties

      #region Methods
      public override void AddInitFinishedListener(UnityEngine.Events.UnityAction<INeedInitService, bool> onInitFinished)
      {
         initializationFinished.AddListener(onInitFinished);
      }

      /// <summary>
      /// Takes the first service whose Name matches; a missing name or a null list does nothing.
      /// Its finish is re-raised but starts no further service.
      /// </summary>
      public override void Init(string serviceName)
      {
         if (services != null)
         {
            INeedInitService service = services.Find(x => x.Name == serviceName);
            if (service != null)
            {
               service.AddInitFinishedListener(OnSingleServiceInitFinished);
               StartCoroutine(service.Init());
            }
         }
      }
      public override void Init(int serviceIndex)
      {
         if (services != null && serviceIndex >= 0 && serviceIndex < services.Count)
         {
            services[serviceIndex].AddInitFinishedListener(OnSingleServiceInitFinished);
            StartCoroutine(services[serviceIndex].Init());
         }
      }

      public override void InitAll()
      {
         if (services != null && services.Count > 0)
         {
            currentServiceIndex = 0;
            services[currentServiceIndex].AddInitFinishedListener(OnServiceInitFinished);
            StartCoroutine(services[currentServiceIndex].Init());
         }
      }

      private void OnSingleServiceInitFinished(INeedInitService service, bool initState)
      {
         singleServiceInitFinished.Invoke(service, initState);
      }

      private void OnServiceInitFinished(INeedInitService service, bool initState)
      {
         // Example with three services: the first two finishes move the index to 1 and 2 and start
         // the second and third services. The third moves it to 3, equal to Count, so the
         // completion branch runs. A reported initState of false is passed on but does not stop
         // the chain.
         currentServiceIndex++;
         singleServiceInitFinished.Invoke(service, initState);
         if (services != null && currentServiceIndex < services.Count)
         {
            services[currentServiceIndex].AddInitFinishedListener(OnServiceInitFinished);
            StartCoroutine(services[currentServiceIndex].Init());
         }
         else if (services != null)
         {
            services.ForEach(serv => serv.AfterAllInitialized());
            initializationFinished.Invoke(null, true); // all went fine for now.
         }
         else
         {
            initializationFinished.Invoke(null, false); // something went wrong with the services.
         }
      }
      #endregion Methods
   }
}
