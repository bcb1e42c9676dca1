/*
 * Fungus command that enables force end on the dialog service's outro dialog tracker and then
 * continues at once. The dialog service is looked up in Awake, so it must be registered before
 * this command wakes.
 */
using UnityEngine;
using Fungus;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.ExternAssetExtensions
{
    [CommandInfo("_Renravio/Level", "Quit level", "Quit current level and return to Level Overview")]
    public class QuitLevelCommand : Command
    {
        protected DialogService dialogService;

        protected virtual void Awake()
        {
            dialogService               = ServiceLocator.Instance.GetService<DialogService>();
        }

        public override void OnEnter()
        {
            dialogService.OutroDialogTracker.EnableForceEnd();
            Continue();
        }
        
		public override Color GetButtonColor()
		{
			return new Color32(102, 153, 255, 255);
		}

		public override string GetSummary()
		{
            return string.Empty;
		}
	}
}
