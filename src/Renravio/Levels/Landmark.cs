/*
 * Tags an object as a level landmark and stores a hidden serialized flag, true by default, that
 * says whether it snaps to the grid.
 */
using UnityEngine;

namespace Renravio.Levels
{
    public class Landmark : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private bool snapToGrid = true;

        public bool SnapToGrid
        {
            get
            {
                return snapToGrid;
            }
            set
            {
                snapToGrid = value;
            }
        }
    }
}
