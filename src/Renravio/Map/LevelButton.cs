/*
 * UI button for one level on the overview map. It enables itself only when its LevelData's node is
 * unlocked, and sends clicks to the OverviewMapScript singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events; 


namespace Renravio.Map
{
    public class LevelButton : Button
    {

        [Serializable]
        public class PointerEvent : UnityEvent<PointerEventData>
        {
        }
        
        Renravio.Services.LevelService levelService;

        LevelData levelData;

        protected override void Awake()
        {
            base.Awake();

            // Button callbacks can also run in the editor; the isPlaying checks stop services from
            // being looked up outside play mode.
            if( !Application.isPlaying )
            {
                return;
            }
            
            levelService = GarsaZo.ServiceLoader.ServiceLocator.Instance.GetService<Renravio.Services.LevelService>();

            levelData = GetComponent<LevelData>();
        }

        public override void OnPointerClick( PointerEventData eventData )
        {
            base.OnPointerClick( eventData );

            if( !Application.isPlaying )
            {
                return;
            }

             // The button's GameObject is passed on, and the receiver works out from it which
             // level was clicked.
             Singleton<OverviewMapScript>.Instance.LevelClickedCallback( gameObject );

        }

        /// <summary>
        /// Unity calls Awake before the first OnEnable, so levelService and levelData are already
        /// set here. The check repeats on every enable, which picks up levels unlocked since the
        /// last time.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if( !Application.isPlaying )
            {
                return;
            }

            Boolean interactable = true;
            // A button with no LevelData, with no node in the graph, or whose node is not yet
            // unlocked is made non-interactable.
            if( levelData == null )
            {
                interactable = false;
            }
            else
            {

                Renravio.Levels.LevelNode node = levelService.LevelGraph.GetNode( levelData.levelId );
                if( node == null || !node.progression.levelUnlocked )
                {
                    interactable = false;
                }
            }

            this.interactable = interactable;
        }
    }
}
