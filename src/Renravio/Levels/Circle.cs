using UnityEngine;
using UnityEngine.UI;
using GarsaZo.Editor;

namespace Renravio.Levels
{
    public class Circle : Primitive
    {
    }
}
