/*
 * Switches objects on or off according to whether given levels are finished. Each trigger
 * activates one object and deactivates another when its level is finished, and does the reverse
 * otherwise. All triggers start in the unfinished state at wake-up and are refreshed from the
 * level graph whenever this component is enabled.
 */
using UnityEngine;

using Renravio.Services;
using Renravio.Levels;

namespace Renravio.UI{
	
	public class ProgressionTriggers : MonoBehaviour
	{
		[System.Serializable]
		public struct Trigger{
		
			public int levelId;
			public GameObject activate;
			public GameObject deactivate;

			/// <summary>
			/// Either object may be left empty.
			/// </summary>
			public void Set(bool state){
			
				if(activate != null)
					activate.SetActive(state);

				if(deactivate != null)
					deactivate.SetActive(!state);
				
			}

		}


		[SerializeField]
		public Trigger[] triggers;

		private LevelService levelService;

		private void Awake(){

			levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LevelService>();
			SetTriggers(false);

		}
		private void OnEnable()
		{
			UpdateTriggers();
		}

		public void SetTriggers(bool state){

			for(int n=0; n<triggers.Length; n++)
				triggers[n].Set(state);
		}

		// sets all triggers according to their progression state
		public void UpdateTriggers()
		{
			
			LevelGraph graph = levelService.LevelGraph;
			
			for(int n=0; n<triggers.Length; n++){
			
				Trigger trigger = triggers[n];
				// A trigger whose level is not in the graph keeps its previous state.
				LevelNode node = graph.GetNode(trigger.levelId);

				// skip if the target node could not be found
				if(node == null)
					continue;

				// set the trigger according to its level's progression state
				trigger.Set(node.progression.levelFinished);
			}
		}
	}
}
