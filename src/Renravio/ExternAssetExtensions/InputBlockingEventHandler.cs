/*
 * Keeps the UI input blocker counted up for as long as the parent Fungus block executes. It
 * listens to the global block start and end signals. The UI service counter goes up once when the
 * parent starts and down once when it ends, and the inputBlockActive flag keeps the count
 * balanced. Destruction releases any outstanding increment.
 */
using UnityEngine;
using Fungus;
using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio.ExternAssetExtensions
{
    /// <summary>
    /// Blocks user input while the parent block is executing.
    /// </summary>
    public class InputBlockingEventHandler : EventHandler
    {
        private UIService uiService;
        private bool inputBlockActive;

        protected void StartInputBlocking()
        {
            uiService.IncreaseInputBlockerCounter();
            inputBlockActive = true;
            // Detaching the start listener while blocking means only one increment can be
            // outstanding. The end listener stays attached to release it.
            BlockSignals.OnBlockStart -= OnBlockStarted;
            BlockSignals.OnBlockEnd += OnBlockEnded;
        }

        protected void EndInputBlocking()
        {
            // Returning early when not blocking keeps this handler from decrementing more than it
            // added, for example when OnDestroy runs with no block active.
            if (!inputBlockActive)
            {
                return;
            }

            uiService.DecreaseInputBlockerCounter();
            inputBlockActive = false;
            BlockSignals.OnBlockEnd -= OnBlockEnded;
            BlockSignals.OnBlockStart += OnBlockStarted;
        }

        private void OnBlockStarted(Block block)
        {
            if (block != parentBlock)
            {
                return;
            }

            if (inputBlockActive)
            {
                return;
            }

            StartInputBlocking();
        }

        private void OnBlockEnded(Block block)
        {
            if (block != parentBlock)
            {
                return;
            }

            if (!inputBlockActive)
            {
                return;
            }

            EndInputBlocking();
        }

        protected virtual void Awake()
        {
            uiService = ServiceLocator.Instance.GetService<UIService>();

            BlockSignals.OnBlockStart += OnBlockStarted;
            BlockSignals.OnBlockEnd += OnBlockEnded;
        }

        protected virtual void OnDestroy()
        {
            EndInputBlocking();
            BlockSignals.OnBlockStart -= OnBlockStarted;
            BlockSignals.OnBlockEnd -= OnBlockEnded;
        }
    }
}
