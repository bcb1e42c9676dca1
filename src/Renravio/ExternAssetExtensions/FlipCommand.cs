/*
 * Fungus command that makes the sign of a transform's local x scale match the flipped flag, then
 * continues at once. The summary names the target and its state.
 */
using Fungus;
using UnityEngine;


namespace Renravio.ExternAssetExtensions
{
    [CommandInfo("_Renravio/Transform",
                 "Flip",
                 "Change the x direction of a 2d based transform (internal invert the scale along x-axis)")]
    public class FlipCommand : Command
    {
        [SerializeField] protected Transform targetTransform;
        [SerializeField] protected bool flipped;

        public override void OnEnter()
        {
            float flippedFactor = flipped ? -1.0f : 1.0f;

            Vector3 targetScale = targetTransform.localScale;

            // Negates x only when its sign disagrees with the flag. With flipped set the factor is
            // -1, so x=2 gives -2 < 0 and becomes -2. Running again gives 2, which is left alone.
            // A zero scale never flips.
            if (flippedFactor * targetScale.x < 0.0f)
            {
                targetScale.x *= -1.0f;
                targetTransform.localScale = targetScale;
            }

            Continue();
        }

        public override Color GetButtonColor()
        {
            return new Color32(233, 163, 180, 255);
        }

        public override string GetSummary()
        {
            string flipDescription = flipped ? " flipped" : " unflipped";

            if (targetTransform != null)
            {
                return targetTransform.gameObject.name + flipDescription;
            } else
            {
                return "Error: no target";
            }
        }        
    }
}
