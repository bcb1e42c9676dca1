// Stand-in for Unity: Material, Shader, Mesh, Texture, Texture2D, Sprite, TextAsset (plain data holders).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    public class Material : Object
    {
        Dictionary<int, object> v = new Dictionary<int, object>();
        public Material(Shader shader) { }
        T G<T>(int id) => v.TryGetValue(id, out var o) && o is T t ? t : default;
        public void SetColor(int nameID, Color value) => v[nameID] = value;
        public Color GetColor(string name) => G<Color>(Shader.PropertyToID(name));
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Every argument is ignored, so the sprite keeps no texture, rect or pivot, unlike
        /// Unity's.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite();
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
