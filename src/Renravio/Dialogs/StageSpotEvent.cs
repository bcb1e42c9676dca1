/*
 * Serializable UnityEvent with a StageSpot argument, so listeners can be wired in the inspector.
 */
using SmoothMoves;
using UnityEngine;
using UnityEngine.Events;

namespace Renravio.Dialogs
{
    [System.Serializable]
    public class StageSpotEvent : UnityEvent<StageSpot>
    {
    }
}
