using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarsaZo.ServiceLoader
{
    /*
	* Allows to create an simple Chron based stateless Initializer for your INeedInitQueue for simpler InitTimeCOntrol in your Game-context.
	* 
	* it has to inherit it to be shown in the unity dropdown.
	* 
	* example:
	* public class XYZLauncher : AbstractLaunchNeedInitQueue{
	*     
	*     override protected void InitialisationFinnishedCorrect(INeedInitService service, bool state)
    *     	{ 
    *     	    //do some boring logic or start generating levels ;)
    *     	}
	* }
	* 
	*/
    [RequireComponent(typeof(INeedInitQueue))]
    public abstract class AbstractLaunchNeedInitQueue : MonoBehaviour
    {

        INeedInitQueue serviceQueue = null;

        protected virtual void Awake()
		{
				serviceQueue = GetComponent<INeedInitQueue>();
				serviceQueue.AddInitFinishedListener(OnServiceQueueInitFinished);
				serviceQueue.InitAll();
        }

        
        /*
        * called when a queue finished.
        * 
        * @param service the finished Queue
        * @param state the state OK -> true FAILED ->false
        * */
        protected abstract void OnServiceQueueInitFinished(INeedInitService service, bool state);
}
}
