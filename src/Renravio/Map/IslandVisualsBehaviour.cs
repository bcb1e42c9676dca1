/*
 * Animator state behaviour that tells whether the island's animator is currently in the
 * cloud-disappear state.
 */
using System;
using UnityEngine;

namespace Renravio.Map
{
    public class IslandVisualsBehaviour : StateMachineBehaviour
    {
        private Boolean isAnimating = false;

        public Boolean IsAnimating
        {
            get
            {
                return isAnimating;
            }
        }

        /// <summary>
        /// The state name is read once in Awake from AnimationKeyDatabase.
        /// </summary>
        private String disappearName;
        private void Awake()
        {
            disappearName = AnimationKeyDatabase.GetValue( AnimationKeys.CloudDisappearsState );
        }

        public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {

            // Recomputed on every state entry, so entering any other state sets the flag back to
            // false.
            isAnimating = stateInfo.IsName( disappearName );
        }
    }
}
