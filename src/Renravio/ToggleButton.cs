/*
 * Holds an on/off state shown by activating toggleImage's GameObject, and fires onStateOn or
 * onStateOff on a change. Setting State only updates the image; SetState and ToggleState also fire
 * the event and do nothing if the state is unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Renravio
{
    public class ToggleButton : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        Button button = null;
        [SerializeField]
        Image toggleImage = null;
        [SerializeField]
        bool startState = false;
        [SerializeField]
        bool invokeEventsOnStart = true;
        [SerializeField]
        public UnityEvent onStateOn = null;
        [SerializeField]
        public UnityEvent onStateOff = null;

        bool state = false;
        #endregion

        #region Properties
        public bool State
        {
            get { return state; }
            set
            {
                state = value;
                toggleImage.gameObject.SetActive(state);
            }
        }
        #endregion

        #region Public
        public void SetState(bool newState)
        {
            if (newState == state) return;
            State = newState;
            if (state) onStateOn.Invoke();
            else onStateOff.Invoke();
        }

        public void ToggleState()
        {
            SetState(!state);
        }
        #endregion

        #region Unity
        /// <summary>
        /// Uses State rather than SetState because SetState would skip the events whenever
        /// startState equals the initial false.
        /// </summary>
        void Start()
        {
            State = startState;

            // With this off, the image still matches startState but no listener hears about it.
            if (!invokeEventsOnStart)
                return;

            if (startState) onStateOn.Invoke();
            else onStateOff.Invoke();
        }
        #endregion
    }
}
