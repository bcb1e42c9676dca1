using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Fungus;

namespace Renravio
{
    public class FungusBlockTracker : MonoBehaviour
    {
        [SerializeField]
        public UnityEvent onBeginBlock;

        [SerializeField]
        public UnityEvent onEndBlock;

        private List<Block> blocks;
        private bool lastExecState;
        private bool forceBegin = false;
        private bool forceEnd = false;

        /// <summary>
        /// If true, the onBeginBlock event is also triggered in case a block was switch and
        /// the new block state was already executing while the setting off the block occured.
        /// 
        /// WARNING: This can lead to missed events while blocks are switching their executing state.
        ///          Use_SWITCH_with_CARE.
        /// </summary>
        [SerializeField]
        public bool invokeOnBeginBeforeSetIfExecuting = true;

        /// <summary>
        /// If true, the onEndBlock event is also triggered in case a block was switch and
        /// the old block state was already executing while the unset of the block occured.
        /// 
        /// WARNING: This can lead to missed events while blocks are switching their executing state.
        ///          Use_SWITCH_with_CARE.
        /// </summary>
        [SerializeField]
        public bool invokeOnEndAfterSetIfExecuting = true;

        public bool Executing
        {
            get
            {
                return lastExecState;
            }
        }

        public List<Block> Blocks
        {
            get
            {
                return blocks;
            }
        }

        public bool HasBlocks
        {
            get
            {
                return blocks != null && blocks.Count > 0;
            }
        }

        public void SetBlocks(List<Block> blocks)
         {
             UnsetBlocks();

             if (blocks == null)
             {
                 return; 
             }

             this.blocks = blocks;
             lastExecState = IsAnyBlockExecuting();

             if (invokeOnBeginBeforeSetIfExecuting && lastExecState)
             {
                 onBeginBlock.Invoke();
             }
            
             BlockSignals.OnBlockStart += OnBlockStartedOrEnded;
             BlockSignals.OnBlockEnd += OnBlockStartedOrEnded;
         }

        public void UnsetBlocks()
        {
            if (blocks == null)
            {
                return;
            }

            blocks = null;

            if (invokeOnEndAfterSetIfExecuting && lastExecState)
            {
                onEndBlock.Invoke();
            }

            lastExecState = false;

            BlockSignals.OnBlockStart -= OnBlockStartedOrEnded;
            BlockSignals.OnBlockEnd -= OnBlockStartedOrEnded;
        }

        private void OnDestroy()
        {
            BlockSignals.OnBlockStart -= OnBlockStartedOrEnded;
            BlockSignals.OnBlockEnd -= OnBlockStartedOrEnded;
        }

        public void SetForceBegin(bool forceBegin)
        {
            this.forceBegin = forceBegin;
        }

        public void EnableForceBegin()
        {
            forceBegin = true;
        }

        public void DisableForceBegin()
        {
            forceBegin = false;
        }
        
        public void SetForceEnd(bool forceEnd)
        {
            this.forceEnd = forceEnd;
        }

        public void EnableForceEnd()
        {
            forceEnd = true;
        }

        public void DisableForceEnd()
        {
            forceEnd = false;
        }

        private bool IsAnyBlockExecuting()
        {
            bool execFound = false;

            for (int i = 0; i < blocks.Count && !execFound; i++)
            {
                if (blocks[i].IsExecuting())
                {
                    execFound = true;
                }
            }

            return execFound;
        }

        private void OnBlockStartedOrEnded(Block block)
        {
            bool curExecState = IsAnyBlockExecuting();

            if (curExecState != lastExecState)
            {
                lastExecState = curExecState;

                if (curExecState)
                {
                    onBeginBlock.Invoke();
                    forceBegin = false;
                }
                else
                {
                    onEndBlock.Invoke();
                    forceEnd = false;
                }
            }
            else if (!curExecState)
            {
                if (forceBegin)
                {
                    onBeginBlock.Invoke();
                    forceBegin = false;
                }

                if (forceEnd)
                {
                    onEndBlock.Invoke();
                    forceEnd = false;
                }
            }
        }
    }
}
