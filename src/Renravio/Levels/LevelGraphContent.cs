using UnityEngine;

using Renravio.Services;
using Renravio.Map;
using Renravio.Utility;

namespace Renravio.Levels
{
    public class LevelGraphContent : MonoBehaviour
    {
        
    }
}
