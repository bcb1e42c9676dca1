/*
 * Fungus command that moves a transform to the end position computed by its base position command,
 * over a set time and along an easing curve. OnEnter picks local or world space. A non-positive
 * time snaps the transform at once; otherwise a per-frame coroutine runs. The command continues
 * either immediately or, when waitUntilFinished is set, from the coroutine after the final
 * position is written.
 */
using UnityEngine;
using System.Collections;
using Fungus;

namespace Renravio.ExternAssetExtensions
{
    [CommandInfo("_Renravio/Transform", "Move To", "Move target transform to a position.")]
    public class MoveToCommand : SetPositionCommand
    {
        [HeaderAttribute ("Transition")]
        [SerializeField] protected AnimationCurve easingCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        [SerializeField] protected bool useUnscaledTime = false;
        [SerializeField]
        [Tooltip("Transition time in seconds")]
        protected float time = 1f;
        [SerializeField] protected bool waitUntilFinished = true;

        protected Vector3 endPosition;
        protected Vector3 startPosition;

        public override void OnEnter()
        {
            if (isLocal)
            {
                TranslateInLocalSpace();
            }
            else
            {
                TranslateInWorldSpace();
            }

            // A zero time has already snapped to the end, so continuing here is needed or the
            // block would stall. Otherwise only moves that don't wait continue now.
            if (!waitUntilFinished || time <= 0.0f)
            {
                Continue();
            }
        }

        protected void TranslateInLocalSpace()
        {
            startPosition = targetTransform.localPosition;
            endPosition = LocalEndPosition();

            if (time <= 0.0f)
            {
                targetTransform.localPosition = endPosition;
            }
            else
            {
                StartCoroutine(TickTackTranslateLocal());
            }
        }

        protected void TranslateInWorldSpace()
        {
            startPosition = targetTransform.position;
            endPosition = WorldEndPosition();

            if (time <= 0.0f)
            {
                targetTransform.position = endPosition;
            }
            else
            {
                StartCoroutine(TickTackTranslateWorld());
            }
        }

        protected IEnumerator TickTackTranslateLocal()
        {
            float curTime = GetCurrentTime();
            float startTime = curTime;
            float endTime = startTime + time;

            while (curTime < endTime)
            {
                curTime = GetCurrentTime();
                // Progress is (now - start) / time: with a time of 2 and 1 second elapsed, the
                // curve is evaluated at 0.5. The last frame can exceed 1, so the loop is followed
                // by setting the exact end position.
                float easingTime = easingCurve.Evaluate((curTime - startTime) / time);
                targetTransform.localPosition = Vector3.LerpUnclamped(startPosition, endPosition, easingTime);
                yield return new WaitForEndOfFrame();
            }

            targetTransform.localPosition = endPosition;

            if (waitUntilFinished)
            {
                Continue();
            }
        }

        protected IEnumerator TickTackTranslateWorld()
        {
            float curTime = GetCurrentTime();
            float startTime = curTime;
            float endTime = startTime + time;

            while (curTime < endTime)
            {
                curTime = GetCurrentTime();
                float easingTime = easingCurve.Evaluate((curTime - startTime) / time);
                targetTransform.position = Vector3.LerpUnclamped(startPosition, endPosition, easingTime);
                yield return new WaitForEndOfFrame();
            }

            targetTransform.position = endPosition;

            if (waitUntilFinished)
            {
                Continue();
            }
        }

        /// <summary>
        /// Unscaled time keeps the move running while Time.timeScale is 0, as in a paused menu.
        /// </summary>
        protected float GetCurrentTime()
        {
            return useUnscaledTime ? Time.unscaledTime : Time.time;
        }
    }
}
