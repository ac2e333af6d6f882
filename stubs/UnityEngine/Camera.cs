// Stand-in for UnityEngine's Camera: an orthographic camera looking down -z, mapping screen pixels to world units.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; }

        // Half the screen height: one world unit is one screen pixel.
        public Camera() { orthographic = true; orthographicSize = Screen.height / 2f; }

        // The first enabled camera on an active live object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.Objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }
}
