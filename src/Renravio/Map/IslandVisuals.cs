/*
 * Switches an island between display modes by turning overlay objects on and off and by firing
 * animator triggers. The trigger names come from AnimationKeyDatabase. IsAnimating reads a state
 * machine behaviour found on the animator when the island wakes.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Renravio.Map
{

    public class IslandVisuals : MonoBehaviour
    {
        public enum Mode
        {
            Normal,
            Cloud,
            CloudDisappears,
            Bottle,
            MapPiece,
        }

        [SerializeField]
        public GameObject cloudOverlay;

        [SerializeField]
        public GameObject bottleOverlay;

        [SerializeField]
        public GameObject mapPieceOverlay;

        [SerializeField]
        public Text label;

        [SerializeField]
        public Animator islandVisualsAnimator;

        /// <summary>
        /// Cached in Awake, so it is null until Awake has run.
        /// </summary>
        private RectTransform rectTransform;
        public RectTransform RectTransform
        {
            get
            {
                return rectTransform;
            }
        }

        private IslandVisualsBehaviour islandVisualsBehaviour;

        public Boolean IsAnimating
        {
            get
            {
                // False when the animator's controller has no IslandVisualsBehaviour.
                return islandVisualsBehaviour != null ? islandVisualsBehaviour.IsAnimating : false;
            }
        }


        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // GetBehaviour returns the first matching behaviour on the animator's controller, or
            // null; the animator field must be assigned or this line throws.
            islandVisualsBehaviour = islandVisualsAnimator.GetBehaviour<IslandVisualsBehaviour>();
        }

        /// <summary>
        /// Modes that do not use an overlay turn it off. Any value outside the listed cases changes
        /// nothing.
        /// </summary>
        public void SetMode( Mode mode )
        {
            switch( mode )
            {
                case Mode.Normal:
                    bottleOverlay.SetActive( false );
                    mapPieceOverlay.SetActive( false );
                    cloudOverlay.SetActive( false );
                    break;

                case Mode.Bottle:
                    bottleOverlay.SetActive( true );
                    mapPieceOverlay.SetActive( false );
                    cloudOverlay.SetActive( false );
                    break;

                case Mode.MapPiece:
                    bottleOverlay.SetActive( false );
                    mapPieceOverlay.SetActive( true );
                    cloudOverlay.SetActive( false );
                    break;

                // cloudOverlay is left as it is, so the cloud that is already showing can play its
                // disappear animation instead of vanishing at once.
                case Mode.CloudDisappears:
                    bottleOverlay.SetActive( false );
                    mapPieceOverlay.SetActive( false );
                    islandVisualsAnimator.SetTrigger(AnimationKeyDatabase.GetValue( AnimationKeys.CloudDisappears ) );
                    break;

                // Shows the cloud overlay and fires the appear trigger, so a level set to Cloud
                // again replays that animation.
                case Mode.Cloud:
                    bottleOverlay.SetActive( false );
                    mapPieceOverlay.SetActive( false );
                    cloudOverlay.SetActive( true );
                    islandVisualsAnimator.SetTrigger( AnimationKeyDatabase.GetValue( AnimationKeys.CloudAppears ) );
                    break;
            }
        }
    }
}
