/*
 * Animator state callback that records whether the state just entered is the ship's appear or
 * disappear state, matching names from the animation key table. The flag changes only on state
 * entry, so it stays true until a different state is entered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.Map
{
    public class ShipBehaviour : StateMachineBehaviour
    {        
        private bool isAnimating;
        private string appearName;
        private string disappearName;

        public bool IsAnimating => this.isAnimating;

        void Awake()
        {            
            appearName = EnumDatabase<AnimationKeys, string, AnimationKeyDatabaseEntry>.GetValue( AnimationKeys.ShipAppearsState);
            disappearName = EnumDatabase<AnimationKeys, string, AnimationKeyDatabaseEntry>.GetValue( AnimationKeys.ShipDisappearsState);
        }

        public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {                        
            isAnimating = stateInfo.IsName( appearName) || stateInfo.IsName( disappearName);
        }     
    }
}
