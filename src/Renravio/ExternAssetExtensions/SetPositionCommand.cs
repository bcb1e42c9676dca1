/*
 * Fungus command that places a transform at a target position and then continues. The target is
 * another transform's world position when one is set, otherwise the fixed toPosition. It is
 * applied in world or parent-local space, and MoveToCommand reuses both end-position helpers.
 */
using UnityEngine;
using Fungus;

namespace Renravio.ExternAssetExtensions
{
    [CommandInfo("_Renravio/Transform", "Set Position", "Set Position of a transform")]
    public class SetPositionCommand : Command
    {
        [SerializeField] protected Transform targetTransform;
        [SerializeField] protected Transform toTransform;
        [SerializeField] protected Vector3 toPosition = new Vector3(0.0f, 0.0f, 0.0f);
        [SerializeField] protected bool isLocal = false;

        public override void OnEnter()
        {
            if (isLocal)
            {
                targetTransform.localPosition = LocalEndPosition();
            }
            else
            {
                targetTransform.position = WorldEndPosition();
            }

            Continue();
        }

        public override Color GetButtonColor()
        {
            return new Color32(233, 163, 180, 255);
        }

        public override string GetSummary()
        {
            if (targetTransform != null)
            {
                if (toTransform != null)
                {
                    return targetTransform.gameObject.name + " => " + toTransform.gameObject.name;
                }
                else
                {
                    return targetTransform.gameObject.name;
                }
            }
            else
            {
                return "Error: no target";
            }
        }
        
        protected Vector3 LocalEndPosition()
        {
            // Without a parent, local space equals world space, so the target transform's world
            // position is used directly.
            if (toTransform != null && targetTransform.parent == null) return toTransform.position;
            // With a parent, the world point is converted into that parent's space. For example,
            // an unrotated, unscaled parent at (5,0,0) turns a target at (7,0,0) into (2,0,0).
            // toPosition is used without conversion.
            return toTransform != null ? targetTransform.parent.InverseTransformPoint(toTransform.position) : toPosition;            
        }

        protected Vector3 WorldEndPosition()
        {
            return toTransform != null ? toTransform.position : toPosition;
        }
    }
}
