/*
 * Holds an array of ScriptableObject assets set in the inspector, which starts empty.
 */
using UnityEngine;
using Renravio.Levels;

namespace Renravio
{
    public class AssetHolder : MonoBehaviour {
        [SerializeField] public ScriptableObject[] assets = new ScriptableObject[0];
     }
}
