/*
 * Shows the help button's charge state every frame as one of four circular icons, and enables the
 * button when the level service allows help. Each state has a filled and an unfilled pair of image
 * and shadow. The filled part grows clockwise with the recharge level, while the unfilled part
 * covers the rest counterclockwise.
 */
using UnityEngine;
using UnityEngine.UI;

using GarsaZo.Persistence;

using Renravio.Services;

namespace Renravio {

	public class HelpButton : MonoBehaviour
	{

		// class, that represents a spriterenderer with the shiningcircle and the shadowcircle
		[System.Serializable]
		public class Visuals
		{
			[SerializeField]
			private Image sprite;
			[SerializeField]
			private Image shadow;

			/// <summary>
			/// Both images are optional; a missing one is skipped.
			/// </summary>
			public bool enabled{
				set{

					if(sprite)
						sprite.enabled = value;
					if(shadow)
						shadow.enabled = value;

				} 
			}
			public float fillAmount{
				set{

					if(sprite)
						sprite.fillAmount = value;
					if(shadow)
						shadow.fillAmount = value;

				}
			}
			public bool clockwise{
				set{

					if(sprite)
						sprite.fillClockwise = value;
					if(shadow)
						shadow.fillClockwise = value;

				}
			}

		}

		// class helper
		[System.Serializable]
		public class State
		{
			[SerializeField]
			private Visuals filled;
			[SerializeField]
			private Visuals unfilled;

			public bool enabled{

				set{					
					// Both parts of a state are always shown or hidden together.
					filled.enabled = unfilled.enabled = value;
				}


			}
			public float fillAmount{
				set{
				
					// Opposite fill directions make the two parts meet: at a recharge level of 0.3
					// the filled part covers 30 percent clockwise and the unfilled part the
					// remaining 70 percent the other way.
					filled.clockwise = true;
					unfilled.clockwise = false;

					// Compares references, so this branch runs only when both slots hold the same
					// Visuals instance.
					if(unfilled == filled){
					
						filled.fillAmount = 1.0f;
						unfilled.fillAmount = 0.0f;

					}else{
					
						filled.fillAmount = value;
						unfilled.fillAmount = 1.0f - value;
					
					}


				}
			}


		}


		#region inspector properties

		[SerializeField]
		private State helpDisabled;

		[SerializeField]
		private State helpSuspended;

		[SerializeField]
		private State helpRecharging;

		[SerializeField]
		private State helpLocked;

		[SerializeField]
		private Button helpButton = null;

		#endregion
	
		private LevelService levelService = null;

		// Activates/Deactivates the objects that constitute the visuals of the button

		private void EnableObjects(bool targetState, bool disabled, bool suspended, bool recharging, bool locked)
		{

			// Only the flagged states are touched; the others keep whatever they showed.
			if(disabled) 	helpDisabled.enabled = targetState;
			if(suspended) 	helpSuspended.enabled = targetState;
			if(recharging) 	helpRecharging.enabled = targetState;
			if(locked) 		helpLocked.enabled = targetState;

		}
		private void ToggleObjects(bool disabled, bool suspended, bool recharging, bool locked){

			// Everything not selected is hidden first, then the selected state is shown, so with
			// exactly one flag set only that state stays visible.
			EnableObjects(false, !disabled, !suspended, !recharging, !locked);
			EnableObjects(true, disabled, suspended, recharging, locked);	// aktiviere das gesuchte objekt

		}

		// #### EVENTHANDLING ####
	
		void Awake()
		{
			levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<LevelService>();

			// disable all icons first
			ToggleObjects(false, false, false, false);
		}
		void Update()
		{

			// Checked in priority order: disabled, then suspended, then locked; only if none
			// applies is the recharging icon used.
			if(levelService.HelpScreenDisabled){

				ToggleObjects(true, false, false, false);
				helpDisabled.fillAmount = levelService.HelpScreenRechargeLevel;

			}else if(levelService.HelpScreenSuspended){

				ToggleObjects(false, true, false, false);
				helpSuspended.fillAmount = levelService.HelpScreenRechargeLevel;

			}else if(levelService.HelpScreenLocked){

				ToggleObjects(false, false, false, true);
				helpLocked.fillAmount = levelService.HelpScreenRechargeLevel;

			}else{

				// if none are queued, the recharging icon appears
				ToggleObjects(false, false, true, false);
				helpRecharging.fillAmount = levelService.HelpScreenRechargeLevel;

			}

			// aktiviere den knopf bei hinreichender aufladung	
			helpButton.interactable = levelService.CanUseHelpScreen;

		}
	}
}
