/*
 * Sets how a failed initialisation is handled, registers abort and single-failure listeners, and
 * returns a map from each service to a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace GarsaZo.ServiceLoader
{
    public interface INeedInitQueueErrorHandler
    {
        ErrorPolicy SetErrorPolicy { set; }
        void AddInitAbortedListener(Action onInitAborted);
        void AddSingleServiceFailedListener(Action<INeedInitService> onServiceFailed);
        Dictionary<INeedInitService, bool> InitResult();
    }

    public enum ErrorPolicy
    {
        ContinueNext,
        CallInterruptHandler,
        Abort
    }
}
