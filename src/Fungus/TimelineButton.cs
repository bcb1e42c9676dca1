/*
 * A ToggleButton that also holds a Writer; Unity's editor Reset fills it with the first Writer
 * found.
 */
using Renravio;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    public class TimelineButton : ToggleButton
    {
        [SerializeField]
        Writer writer = null;

        void Reset()
        {
            writer = FindObjectOfType<Writer>();
        }
    }
}
