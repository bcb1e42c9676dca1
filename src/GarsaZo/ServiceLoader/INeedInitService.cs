/*
 * Init returns an IEnumerator so it can run as a coroutine across frames; listeners hear when it
 * finishes.
 */
using System.Collections;
using UnityEngine.Events;

namespace GarsaZo.ServiceLoader
{
    public interface INeedInitService
    {
        string Name { get; }
        IEnumerator Init();
        void AfterAllInitialized();
        void Close();
        void AddInitFinishedListener(UnityAction<INeedInitService, bool> onInitFinished);
    }
}
