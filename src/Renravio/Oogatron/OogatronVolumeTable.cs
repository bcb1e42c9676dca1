/*
 * Asset, created through the Create menu, holding one volume key table edited in the inspector.
 */
namespace Renravio.Oogatron
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "volumeTable", menuName = "Renravio/Oogatron/Volume Table")]
    public class OogatronVolumeTable : ScriptableObject
    {
        [SerializeField]
        public Volumes.KeyTable              table          = new Volumes.KeyTable();
    }
}
