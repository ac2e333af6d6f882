// Stand-in for Orthello 2D's OTObject: the base of every Orthello object. Position, size, rotation and depth
// live in the Transform; OT raises onInput / onCollision for it, and Unity trigger contacts with non-Orthello
// objects (the line colliders) raise onUnityCollision (this project's Orthello addition).
using UnityEngine;

public class OTObject : MonoBehaviour
{
    public delegate void ObjectDelegate(OTObject owner);
    public delegate void UnityCollisionDelegate(GameObject other);

    public ObjectDelegate onInput;
    public ObjectDelegate onCollision;
    public UnityCollisionDelegate onUnityCollision;
    // The object met in the last collision (onCollision passes the owner, as Orthello does).
    public OTObject collisionObject;

    public bool _registerInput;
    public bool _collidable;
    internal bool removed;

    public Vector2 position
    {
        get { return transform.position; }
        set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public Vector2 size
    {
        get { return transform.localScale; }
        set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); }
    }

    public float rotation
    {
        get { return transform.rotation.eulerAngles.z; }
        set { Vector3 e = transform.rotation.eulerAngles; transform.rotation = Quaternion.Euler(e.x, e.y, value); }
    }

    // Lower depth is nearer the camera (the camera looks along +z).
    public int depth
    {
        get { return (int)transform.position.z; }
        set { Vector3 p = transform.position; transform.position = new Vector3(p.x, p.y, value); }
    }

    // World size: the size times the scale of the parents.
    public Vector2 worldSize
    {
        get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
    }

    // World rectangle centred on position (centre pivot).
    public Rect rect
    {
        get { Vector2 s = worldSize; Vector2 p = position; return new Rect(p.x - s.x / 2, p.y - s.y / 2, s.x, s.y); }
    }

    public bool registerInput { get { return _registerInput; } set { _registerInput = value; } }
    public bool collidable { get { return _collidable; } set { _collidable = value; } }

    // Visible while the renderer (if any) is enabled.
    public bool visible
    {
        get { return renderer == null || renderer.enabled; }
        set { if (renderer != null) renderer.enabled = value; }
    }

    // True when the object's rectangle lies wholly outside the view (touching an edge still counts as in view).
    public bool outOfView
    {
        get
        {
            Rect r = rect, v = OT.view.worldRect;
            return r.xMax < v.xMin || r.xMin > v.xMax || r.yMax < v.yMin || r.yMin > v.yMax;
        }
    }

    // Hit test for input: the SphereCollider when there is one (as Orthello ray-casts colliders), else the rect.
    internal bool Hit(Vector2 point)
    {
        SphereCollider sc = GetComponent<SphereCollider>();
        if (sc == null) return rect.Contains(point);
        return Vector2.Distance(point, position) <= ColliderRadius(sc);
    }

    float ColliderRadius(SphereCollider sc)
    {
        Vector2 s = worldSize;
        return sc.radius * Mathf.Max(s.x, s.y);
    }

    // Contact for onCollision: the two SphereColliders when both have one (as Orthello uses the physics colliders), else the rects.
    internal bool Touches(OTObject other)
    {
        SphereCollider a = GetComponent<SphereCollider>(), b = other.GetComponent<SphereCollider>();
        if (a == null || b == null) return rect.Overlaps(other.rect);
        return Vector2.Distance(position, other.position) <= ColliderRadius(a) + other.ColliderRadius(b);
    }

    protected virtual void Awake() { }
    protected virtual void Start() { }
    protected virtual void Update() { }
    protected virtual string GetTypeName() { return "Object"; }

    // Unity trigger contact: a collidable object reports non-Orthello objects; OT-to-OT contact goes through onCollision.
    protected void OnTriggerEnter(Collider other)
    {
        if (_collidable && onUnityCollision != null && other.GetComponent<OTObject>() == null)
            onUnityCollision(other.gameObject);
    }
}
