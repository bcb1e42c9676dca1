/*
 * Animator state behaviour: entering its state fires a configured UnityEvent, then cross-fades the
 * SmoothMoves BoneAnimation on the animator's GameObject to the clip's name.
 */
using SmoothMoves;
using UnityEngine;
using UnityEngine.Events;

public class BoneAnimationClipToMechAnimStateConnectionBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private UnityEvent                      onStateEnter;
    [SerializeField]
    private AnimationClip                   clip;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fires before the clip check, so it runs even with no clip or no BoneAnimation.
        onStateEnter.Invoke();

        if (clip != null)
        {
            BoneAnimation boneAnimation = animator.GetComponent<BoneAnimation>();

            if (boneAnimation != null)
            {
                boneAnimation.CrossFade(clip.name);
            }
        }
    }
}
