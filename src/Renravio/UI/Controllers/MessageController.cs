/*
 * Shows one store status message at a time inside a container and hides it again after a fixed
 * time. At wake-up every message type points at a default object, then each MessageVisuals found
 * under the container, inactive ones included, claims its own type. ShowMessage hides everything,
 * shows the container plus the chosen object and arms a timer that Update checks each frame.
 */
using UnityEngine;

namespace Renravio.UI.Controllers{
	public class MessageController : MonoBehaviour
	{
		public enum MessageType{

			InitPending,
			InitSuccess,
			InitFailed,

			PurchasePending,
			PurchaseSuccess,
			PurchaseFailed,

			RestorePending,
			RestoreSuccess,
			RestoreFailed

		}

		[SerializeField]
		private GameObject messageContainer = null;

		[SerializeField]
		private GameObject defaultMessage = null;

		[SerializeField]
		private float popupDuration = 5.0f;

		private bool animating = false;
		private float startTime;
		private float endTime;

		// maps game messages to their gameobjects
		private EnumDict<MessageType, GameObject> messages;

		public void RegisterMessage( MessageVisuals visuals ){
			
			GameObject messageObject = visuals.messageObject;
			if( messageObject == null)
				messageObject = visuals.gameObject;

			// A later registration for the same type replaces the earlier one.
			messages[ visuals.type ] = messageObject;
			messageObject.SetActive(false);

		}	
		private void HideMessageObjects(){
		
			// Several slots can share the default object, so it may be hidden more than once.
			for( int n=0; n<messages.Count; n++ )
				messages[n].SetActive(false);
		
		}
		public void ShowMessage( MessageType type ){

			HideMessageObjects();

			 // enable content in player info
			messageContainer.SetActive(true);

			 // enable the message object
			messages[type].SetActive(true);

			// prepare animation
			startTime = Time.time;
			// With Time.time at 12 and popupDuration 5, the message hides on the first frame at or
			// after 17; another call restarts this timer.
			endTime = startTime + popupDuration;
			animating = true;

		}

		public void HideMessage(){
			
			HideMessageObjects();

			 // disable content in player info
			messageContainer.SetActive(false);
			animating = false;

		}

		void Awake(){

			messages = new EnumDict<MessageType, GameObject>();
			// Types without their own visuals keep showing the default object.
			for( int n=0; n<messages.Count; n++ )
				messages[n] = defaultMessage;

			// registrieren der Message-Contents
			MessageVisuals[] contents = messageContainer.GetComponentsInChildren<MessageVisuals>(true);
			for( int n=0; n<contents.Length; n++ )
				RegisterMessage( contents[n] );

			// alle ausblenden
			HideMessage();
			// Hidden again explicitly because, once every type has its own visuals, no slot holds
			// the default object any more.
			defaultMessage.SetActive(false);
			
		}

		void Update()
		{
			
			if(!animating)
				return;

			float curTime = Time.time;

			if(curTime >= endTime)
				HideMessage();

		}

	}

}
