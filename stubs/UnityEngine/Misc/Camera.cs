// Plain stand-in for the Unity engine: Camera (orthographic screen math) and RectTransformUtility.
namespace UnityEngine
{
    /// <summary>An orthographic camera at transform.position looking down +z: the screen
    /// (0..Screen.width, 0..Screen.height) is centred on it and spans 2 * orthographicSize units high.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>The first enabled camera whose active GameObject is tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.Live())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>Nothing renders, so this is the main camera.</summary>
        public static Camera current => main;

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((p.x - c.x) / u + Screen.width * 0.5f, (p.y - c.y) / u + Screen.height * 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (s.x - Screen.width * 0.5f) * u, c.y + (s.y - Screen.height * 0.5f) * u, c.z + s.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
