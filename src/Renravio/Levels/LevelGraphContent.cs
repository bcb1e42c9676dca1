using UnityEngine;

using Renravio.Services;
using Renravio.Map;

namespace Renravio.Levels
{
    public class LevelGraphContent : MonoBehaviour
    {
        
    }
}
