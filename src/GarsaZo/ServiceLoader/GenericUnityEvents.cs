using System;
using UnityEngine.Events;

namespace GarsaZo.ServiceLoader
{
	/// <summary>
	/// Init event describes that we don´t care in which order the load finished but
	/// just that it did or not with this state. 
	/// </summary>
	[Serializable]
    public class InitEvent : UnityEvent<INeedInitService, bool> {};


	/// <summary>
	/// Init event describes that we should break down all our loading stuff since something went totaly wrong.
	/// </summary>
	[Serializable]
	public class InitFailedEvent : UnityEvent<INeedInitService> { };

}
