/*
 * Tags the visuals for one message type; with no messageObject, this object itself is shown.
 */
using UnityEngine;

using Renravio.UI.Controllers;

namespace Renravio.UI{

	public class MessageVisuals : MonoBehaviour
	{

		[SerializeField]
		public MessageController.MessageType type;

		[SerializeField]
		public GameObject messageObject;

	}

}
