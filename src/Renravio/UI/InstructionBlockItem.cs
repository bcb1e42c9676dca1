/*
 * One line of a level's instruction block: it sets the instruction text, shows a cross-out when
 * the step is done, and passes hyperlink clicks in that text to the UI service.
 */
using UnityEngine;
using UnityEngine.UI;


using Candlelight.UI;
using Renravio.Services;

namespace Renravio.UI
{
	// represents a block item in the instructionblock; contains the state text and the crossout that 
	// indicated if there was any progress.

	public class InstructionBlockItem : MonoBehaviour
	{
		#region inspector properties
		
		[SerializeField]
		protected GameObject crossOut;
		[SerializeField]
		protected Text text;

		#endregion
	
		public void SetInstruction(string instruction)
		{
			text.text = instruction;
		}
		public void SetDone(bool isDone){
		
			// enable crossout for indication of progress
			crossOut.SetActive(isDone);
		}

		public void OnHyperlinkClicked( HyperText hyperText, HyperText.LinkInfo linkInfo){

			// The service is looked up on each click rather than cached, so nothing is resolved
			// before the first click.
			UIService uiService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<UIService>();
			uiService.HandleLevelInstructionHyperLink(hyperText, linkInfo);

		}

	}


}
