// Stand-in for Orthello 2D's OTView: drives the scene camera (on the same GameObject). position moves the camera;
// zoom 0 is 1:1, one world unit per screen pixel (orthographicSize = Screen.height / 2).
using UnityEngine;

public class OTView : MonoBehaviour
{
    public float _zoom;

    public float zoom { get { return _zoom; } set { _zoom = value; Apply(); } }
    // World units per pixel-perfect unit; the view is pixel perfect at every resolution here.
    public float sizeFactor { get { return 1f; } }

    public Vector2 position
    {
        get { return transform.position; }
        set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public Vector2 mouseWorldPosition { get { return camera.ScreenToWorldPoint(Input.mousePosition); } }

    // The world rectangle the camera shows.
    public Rect worldRect
    {
        get
        {
            float h = 2 * camera.orthographicSize, w = h * Screen.width / Screen.height;
            Vector2 p = position;
            return new Rect(p.x - w / 2, p.y - h / 2, w, h);
        }
    }

    void Apply()
    {
        // Positive zoom magnifies, negative shrinks.
        float f = _zoom >= 0 ? 1 + _zoom : 1 / (1 - _zoom);
        camera.orthographicSize = Screen.height / 2f / f;
    }

    void Awake()
    {
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x, p.y, -1000f);
        Apply();
    }

    void Update() { Apply(); }
}
