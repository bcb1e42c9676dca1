/*
 * Starts service initialisation for all services, by index or by name; listeners receive the
 * service and a bool when it finishes.
 */
using UnityEngine;
using GarsaZo.ServiceLoader;
using UnityEngine.Events;

namespace GarsaZo.ServiceLoader
{
    public interface INeedInitQueue
    {
        void InitAll();
        void Init(int serviceIndex);
        void Init(string serviceName);
        void AddInitFinishedListener(UnityAction<INeedInitService, bool> onInitFinished);
    }
}
