/*
 * An entry in a level list: it shows a level name in a Text and, when OnSelected is called, raises
 * onSelected with its LevelIndex.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio.UI
{
    public class LevelItem: MonoBehaviour
    {
        [SerializeField] Text text;

        public string LevelName
        {
            set
            {
                text.text = value;
            }
        }

        public int LevelIndex
        {
            protected get;
            set;
        }

        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check even with no
        /// subscribers.
        /// </summary>
        public event System.Action<int> onSelected = (int a) => {};

        public void OnSelected()
        {
            onSelected(LevelIndex);
        }
    }
}
