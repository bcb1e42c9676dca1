/*
 * Whenever RaiseTool is called, invokes onToolRaised with the DrawingTools value chosen in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Renravio.Levels;

namespace Renravio.UI
{
    public class ToolEventRaiser : MonoBehaviour
    {
        /// <summary>
        /// A non-generic Serializable subclass lets Unity show this argument-taking UnityEvent in
        /// the inspector.
        /// </summary>
        [System.Serializable] public class ToolEvent: UnityEvent<DrawingTools> {}

        [SerializeField] private DrawingTools tool;
        [SerializeField] private ToolEvent onToolRaised;

        public void RaiseTool()
        {
            onToolRaised.Invoke(tool);
        }
    }
}
