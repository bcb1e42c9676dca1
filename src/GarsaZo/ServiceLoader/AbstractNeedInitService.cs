using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace GarsaZo.ServiceLoader
{
    /*
    * Identifies an monot behaviour as an service and allows its init / close dynamicaly. Init is an command chron. Close a normal function.
    * 
    * A service has to be added to an queue thats used as init queue for an launcher for Initialization Control.
    * 
    * Ownership has to implemented in the Editor of the corresponding NeedInitService!!!!
    * 
    * It inherits from MonoBehaviour! So Awake etc should be used as normal with the queue that control the Services.
    * 
    * */
    /// <summary>
    /// Identifies a startable serive and provides basic services for outher services that the needed another service.
    /// </summary>
    
    
    public abstract class AbstractNeedInitService : MonoBehaviour, INeedInitService
    {

		[SerializeField]
		protected InitEvent initFinished;

		/// <summary>
		/// Name of this service. 
		/// </summary>
		public abstract string Name { get; }


		/*
		 * To Implement: copy it a interface so it works with all ServiceQueues:
		 * 
		 * public IEnumerator Init()
		 * {
		 * 
		 * 		//implement init logic here! Remember to do the needServices stuff!
		 * 
		 * 		initFinished.Invoke(this, state); //T/F
		 * }
		 * 
		 * */


		/// <summary>
		/// Initialization Event Chained by a Queue
		/// </summary>
		/// <returns>The init.</returns>
		public abstract IEnumerator Init();
		/// <summary>
		/// Close this instance (can only happen on destroy )
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Step 1 Way to control the Init Sequence can be done by the INeedInitQueue
		/// </summary>
		/// <param name="onInitFinished">
		/// On init finished Action( Service, Queue) that can manipulated the Queues r
		/// Reaction.
		/// </param>
		public virtual void AddInitFinishedListener(UnityAction<INeedInitService, bool> onInitFinished)
		{
			initFinished.AddListener(onInitFinished);
		}

		public virtual void AfterAllInitialized()
		{
			
		}
    }
	
}
