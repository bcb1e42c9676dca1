using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GarsaZo.ServiceLoader
{
	/// <summary>
    /// Initializes a set of services in a Queue according to the sequence you choosed and in the power of parrallelisation you
    /// told the Queue to init with.
    /// 
    /// And has this two events: InitializationFinnishedCorrect(INeedInitService service) and 
    /// InitializationFinnishedFailed(INeedInitService service) that may implemented to your needs. They are called when all services are initialized
    /// correctly or at least one service failed to init and other runnning services are stopped.
    /// 
    /// It has to be done by another executer that inherhits this class.
    /// </summary>
    public abstract class AbstractNeedInitQueue : MonoBehaviour, INeedInitQueue
    {
		/// <summary>
        /// Adds a lisener who is informed when the queue is at the end.
        /// </summary>
        /// <param name="action">OnInitFinnished(Queue service, bool state).</param>
        /// <see cref="UnityAction"/>
        public abstract void AddInitFinishedListener(UnityAction<INeedInitService, bool> onInitFinished);

        public abstract void Init(string serviceName);

        public abstract void Init(int serviceIndex);

        public abstract void InitAll();
    }
}
