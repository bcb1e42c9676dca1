/*
 * Creates an asset from the editor's create menu that holds a list of instruction text blocks and
 * exposes that list read-only as a reference.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Renravio.Levels
{
    [CreateAssetMenu(fileName = "levelInstruction", menuName = "Renravio/Levels/Instruction")]
    public class LevelInstruction : ScriptableObject
    {
        /// <summary>
        /// Multiline makes the inspector show each entry as a multi-line text box.
        /// </summary>
        [Multiline, SerializeField]
        protected List<String> instructionBlocks;

        public List<String> InstructionBlocks
        {
            get
            {
                return instructionBlocks;
            }
        }
    }
}
