// Stand-in for Orthello 2D's OT: the scene's Orthello singleton (GameObject "OT" with a child "View" holding OTView
// and the Camera). It creates objects by type, finds animations, and each frame raises onInput
// for the objects under the pointer and onCollision for collidable objects that start to overlap.
using System.Collections.Generic;
using UnityEngine;

public class OT : MonoBehaviour
{
    public static bool objectPooling = true;
    static OTView _view;
    List<OTObject[]> touching = new List<OTObject[]>();

    public static OTView view
    {
        get
        {
            if (_view == null)
            {
                Object[] views = Object.FindSceneObjectsOfType(typeof(OTView));
                _view = views.Length > 0 ? (OTView)views[0] : null;
            }
            return _view;
        }
    }

    public static GameObject CreateObject(string objectPrototype)
    {
        GameObject go = new GameObject(objectPrototype);
        go.transform.localScale = new Vector3(100, 100, 1); // Orthello's objects start 100x100
        switch (objectPrototype)
        {
            case "Sprite": go.AddComponent<OTSprite>(); break;
            case "FilledSprite": go.AddComponent<OTFilledSprite>(); break;
            case "AnimatingSprite": go.AddComponent<OTAnimatingSprite>(); break;
            case "Animation": go.AddComponent<OTAnimation>(); break;
            case "SpriteSheet": go.AddComponent<OTSpriteSheet>(); break;
        }
        return go;
    }

    public static void DestroyObject(OTObject o) { Object.Destroy(o.gameObject); }

    // Destroys every Orthello object of the scene.
    public static void DestroyAll()
    {
        foreach (Object o in Object.FindSceneObjectsOfType(typeof(OTObject))) Object.Destroy(((OTObject)o).gameObject);
    }

    // Takes the object out of Orthello's care: it gets no more input or collisions.
    public static void RemoveObject(OTObject o) { o.removed = true; }

    public static OTAnimation AnimationByName(string name)
    {
        foreach (Object o in Object.FindSceneObjectsOfType(typeof(OTAnimation)))
            if (((OTAnimation)o).gameObject.name == name) return (OTAnimation)o;
        return null;
    }

    void Update()
    {
        List<OTObject> objects = new List<OTObject>();
        foreach (Object o in Object.FindSceneObjectsOfType(typeof(OTObject)))
            if (!((OTObject)o).removed) objects.Add((OTObject)o);
        HandleInput(objects);
        HandleCollisions(objects);
    }

    // Input events: button down, held (each frame, as a held button is touched), up, or touches; the nearest input objects under the pointer take it
    // (one ray cast: an object in front takes it from those behind, with an onInput handler or without), hidden ones too (Orthello ray-casts colliders).
    void HandleInput(List<OTObject> objects)
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) && Input.touchCount == 0)
            return;
        Vector2 point = view.mouseWorldPosition;
        List<OTObject> hit = new List<OTObject>();
        foreach (OTObject o in objects)
            if (o.registerInput && o.enabled && o.Hit(point)) hit.Add(o);
        float near = float.MaxValue;
        foreach (OTObject o in hit) near = Mathf.Min(near, o.transform.position.z);
        hit.RemoveAll(delegate(OTObject o) { return o.transform.position.z > near; });
        foreach (OTObject o in hit)
            if (o != null && o.onInput != null) o.onInput(o);
    }

    // onCollision (with collisionObject set) for both of two collidable objects on the frame they start to touch.
    void HandleCollisions(List<OTObject> objects)
    {
        List<OTObject> solid = objects.FindAll(delegate(OTObject o) { return o.collidable && o.enabled; });
        List<OTObject[]> now = new List<OTObject[]>();
        List<OTObject[]> started = new List<OTObject[]>();
        for (int i = 0; i < solid.Count; i++)
            for (int j = i + 1; j < solid.Count; j++)
            {
                if (!solid[i].Touches(solid[j])) continue;
                OTObject[] pair = { solid[i], solid[j] };
                now.Add(pair);
                if (!touching.Exists(delegate(OTObject[] p) { return p[0] == pair[0] && p[1] == pair[1]; })) started.Add(pair);
            }
        touching = now;
        foreach (OTObject[] pair in started)
            for (int k = 0; k < 2; k++)
            {
                OTObject o = pair[k];
                o.collisionObject = pair[1 - k];
                if (o != null && o.onCollision != null) o.onCollision(o);
            }
    }
}

// Stand-in for Orthello 2D's OTObjectType: the names of the built-in object types for OT.CreateObject.
public class OTObjectType
{
    public static string Sprite { get { return "Sprite"; } }
    public static string FilledSprite { get { return "FilledSprite"; } }
    public static string AnimatingSprite { get { return "AnimatingSprite"; } }
    public static string Animation { get { return "Animation"; } }
    public static string SpriteSheet { get { return "SpriteSheet"; } }
}
