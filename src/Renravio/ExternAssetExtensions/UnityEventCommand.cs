/*
 * Fungus command that invokes the inspector-wired onEnter UnityEvent and then continues at once.
 * Listeners run synchronously, so any work they start cannot rely on the command waiting for it.
 */
using UnityEngine;
using Fungus;
using UnityEngine.Events;

namespace Renravio.ExternAssetExtensions
{
    [CommandInfo("_Renravio/Scripting", "Trigger Unity Event", "Trigger a unity event on enter.")]
    public class UnityEventCommand : Command
    {
        [SerializeField] protected UnityEvent onEnter;

        protected static Color buttonColor = new Color(0.8f, 0.4f, 0.07f);

        public override void OnEnter()
        {
            onEnter.Invoke();

            Continue();
        }

        public override Color GetButtonColor()
        {
            return buttonColor;
        }

        public override string GetSummary()
        {
            return "On Enter Event";
        }
    }
}
