/*
 * A lazily created singleton registry of initialised services, indexed three ways. A list gives
 * each service a position, and two dictionaries map its Name and its exact runtime type to it.
 * Register fills all three. Deregister nulls the list slot instead of removing it, so other
 * services keep their positions, and it drops both dictionary entries. Lookups by type or name
 * throw when the key is absent.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using UnityEngine;

#endregion Using Directives

namespace GarsaZo.ServiceLoader
{
	public class ServiceLocator : IServiceLocator
	{
      #region Fields
      private static ServiceLocator instance;
      private List<INeedInitService> services = new List<INeedInitService>();
      private Dictionary<string, INeedInitService> stringServiceDict = new Dictionary<string, INeedInitService>();
      private Dictionary<Type, INeedInitService> typeServiceDict = new Dictionary<Type, INeedInitService>();
      #endregion Fields

      #region Properties
      public static ServiceLocator Instance
      {
         get
         {
            if (instance == null)
            {
               instance = new ServiceLocator();
            }
            return instance;
         }
      }
      #endregion Properties

      #region Methods
      #region Get-Methods
      public T GetService<T>() where T : INeedInitService
      {
         INeedInitService service;
         // The key is the registered object's exact GetType(), so asking for a base class or an
         // interface it implements finds nothing.
         bool serviceExists = typeServiceDict.TryGetValue(typeof(T), out service);
         if (serviceExists)
         {
            return (T)service;
         }
         else
         {
            throw new Exception("Service of type " + typeof(T).Name + " does not exist atm, start the app with the <Project_Name>/Play menu or STRG+G plz.");
         }
      }

      public T GetService<T>(int serviceIndex) where T : INeedInitService
      {
         INeedInitService service;
         // An index past the end hands default(T) to the null check, which throws when T is a
         // reference type. A deregistered slot returns null.
         if (serviceIndex >= services.Count)
         {
            service = ReturnServiceThrowErrorIfNull(default(T));
         }
         else
         {
            service = services[serviceIndex];
         }
         return (T)service;
      }

      public T GetService<T>(string name) where T : INeedInitService
      {
         INeedInitService service;
         bool serviceExists = stringServiceDict.TryGetValue(name, out service);
         if (serviceExists)
         {
            return (T)service;
         }
         else
         {
            throw new Exception("Service of type " + typeof(T).Name + " does not exist atm, start the app with the <Project_Name>/Play menu or STRG+G plz.");
         }
      }

      public int GetServiceIndex(string name)
      {
         // Skips the null slots that Deregister leaves, and returns -1 when no name matches.
         return services.FindIndex(service => service != null && service.Name.Equals(name));
      }

      public int GetServiceIndex(INeedInitService service)
      {
         return services.IndexOf(service);
      }

      public int GetServiceIndex<T>() where T : INeedInitService
      {
         // Returns the first slot whose service is T or derives from it, unlike GetService<T>(),
         // which needs the exact type.
         return services.FindIndex(service => service is T);
      }
      #endregion Get-Methods

      #region Register-Methods
      public int Register(INeedInitService service)
      {
         // Dictionary.Add throws when a second service has the same Name or the same runtime type.
         stringServiceDict.Add(service.Name, service);
         typeServiceDict.Add(service.GetType(), service);
         services.Add(service);
         // Example: with two services registered, the third gets index 2. Indices stay valid
         // because Deregister never shrinks the list.
         return services.Count - 1;
      }

      public bool Deregister(INeedInitService service)
      {
         int index = services.IndexOf(service);
         if (index >= 0)
         {
            services[index] = null;
         }
         stringServiceDict.Remove(service.Name);
         typeServiceDict.Remove(service.GetType());
         return index >= 0;
      }

      private T ReturnServiceThrowErrorIfNull<T>(T service) where T : INeedInitService
      {
         if (service == null)
         {
            throw new Exception("Service of type " + typeof(T).Name + " does not exist atm, start the app with the <Project_Name>/Play menu or STRG+G plz.");
         }
         return service;
      }
      #endregion Register-Methods
      #endregion Methods
   }
}
