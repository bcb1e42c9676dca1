/*
 * Shows a list of instruction text blocks, reusing InstructionBlockItem instances spawned from a
 * prefab under a frame. ClearBlocks hides every block, clears its done state and resets a cursor
 * to zero. AddBlock fills and shows the block at the cursor and then advances the cursor. It
 * spawns a new block only when every existing block is already in use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.UI
{
    public class LvlInstructionPainter : MonoBehaviour
    {
        [SerializeField] protected InstructionBlockItem instructionBlockPrefab;
        
        [Tooltip("RectTransform, the InstructionBlockItems are parented to.")]
        [SerializeField] protected RectTransform instructionsFrame;

        protected List<InstructionBlockItem> blocks        = new List<InstructionBlockItem>();
        int nextBlockIndex;

        public void ClearBlocks()
        {
            foreach (var block in blocks)
            {
                block.gameObject.SetActive(false);
                block.SetDone(false);
            }
            nextBlockIndex = 0;
        }

        public void AddBlock(string instruction, bool isCrossedOut = false)
        {
            while (nextBlockIndex >= blocks.Count)
                SpawnNewBlock();
            
            var block = blocks[nextBlockIndex];
            block.SetInstruction(instruction);
            block.SetDone(isCrossedOut);
            block.gameObject.SetActive(true);
            nextBlockIndex++;
        }

        public void CrossOutBlock(int blockId, bool isCrossedOut)
        {
            // Only the upper bound is checked. Hidden blocks past the cursor still exist and are
            // changed as well.
            if (blockId < blocks.Count)
                blocks[blockId].SetDone(isCrossedOut);
        }

        public void SetInstruction(int blockId, string instruction)
        {
            if (blockId < blocks.Count)
                blocks[blockId].SetInstruction(instruction);
        }

        protected void SpawnNewBlock()
        {
            var block = Instantiate(instructionBlockPrefab, instructionsFrame);
            // Forces a unit local scale, whatever scale the prefab itself carries.
            block.transform.localScale = Vector3.one;
            blocks.Add(block);
        }


    }
}
