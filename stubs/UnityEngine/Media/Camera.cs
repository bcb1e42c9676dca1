// Stand-in for Unity: Camera, in a plain orthographic model (no rotation, nothing rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1;

        public Vector3 ViewportToWorldPoint(Vector3 p)
            => transform.position + new Vector3((2 * p.x - 1) * orthographicSize * aspect, (2 * p.y - 1) * orthographicSize, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var r = pixelRect;
            return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var r = pixelRect; var v = WorldToViewportPoint(p);
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
    }
}
