/*
 * Wraps the map ship's animator. SetMode fires the appear or disappear trigger whose name comes
 * from the animation key table. IsAnimating lets the map script wait for those animations, and
 * Awake caches the ShipBehaviour taken from the animator.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Renravio.Map
{
    public class Ship : MonoBehaviour
    {
        public enum Mode
        {
            Visible,
            Invisible
        }
        
        [SerializeField]
        public GameObject shipObject;
        [SerializeField]
        public Animator shipAnimator; 

        private RectTransform rectTransform;
        private ShipBehaviour shipBehaviour;

        public RectTransform RectTransform => rectTransform;
        /// <summary>
        /// False when no ShipBehaviour was found; otherwise true while the behaviour reports an
        /// appear or disappear state, or while animator layer 0 is in a transition.
        /// </summary>
        public bool IsAnimating => this.shipBehaviour == null ? false : shipBehaviour.IsAnimating || shipAnimator.IsInTransition( 0);

        private void Awake() 
        {    
            this.rectTransform = GetComponent<RectTransform>();
            this.shipBehaviour = this.shipAnimator.GetBehaviour<ShipBehaviour>();
        }

        public void SetMode( Mode mode)
        {                        
            switch ( mode)
            {
                case Mode.Visible:
                    this.shipAnimator.SetTrigger( EnumDatabase<AnimationKeys, string, AnimationKeyDatabaseEntry>.GetValue( AnimationKeys.ShipAppears));
                    break;

                case Mode.Invisible:
                    shipAnimator.SetTrigger( EnumDatabase<AnimationKeys, string, AnimationKeyDatabaseEntry>.GetValue( AnimationKeys.ShipDisappears));
                    break;
            }
        }
    }
}
