using UnityEngine;

namespace GarsaZo.ServiceLoader
{
	/*
		Starts the start chron for our services and monitors the state of the initialization to cancel and broadcast error if neccessary.
		*/
	[RequireComponent(typeof(NeedInitServiceQueue))]
	public class LaunchNeedInitQueue : AbstractLaunchNeedInitQueue
	{
		INeedInitQueue serviceQueue = null;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void OnServiceQueueInitFinished(INeedInitService service, bool state)
		{
			if (state)
			{
			}
			else
			{
				Debug.LogError("Couldn´t init all services");
			}
		}
	}
}
