using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// What the Unity editor's scene files would hold: helpers the scene builders use to create objects, and one routine
// that fills unset inspector references from objects named after the fields.
public static class SceneKit
{
	static readonly List<GameObject> prefabs = new List<GameObject>();

	// A named object under parent (null: at the root) with the given components.
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// A blank placeholder image named name.
	public static Texture Blank(string name)
	{
		return Resources.Load(name, typeof(Texture2D)) as Texture;
	}

	// An OTSprite, OTFilledSprite or OTAnimatingSprite (or a game subclass) centred at world x,y with world size w,h.
	public static T Sprite<T>(string name, GameObject parent, float x, float y, float w, float h) where T : OTSprite
	{
		T s = Add<T>(name, null);
		s.image = Blank(name);
		s.position = new Vector2(x, y);
		s.size = new Vector2(w, h);
		if (parent != null)
			s.transform.parent = parent.transform;
		return s;
	}

	// A Sprite that takes input (Orthello's registerInput, set in the inspector).
	public static T Button<T>(string name, GameObject parent, float x, float y, float w, float h) where T : OTSprite
	{
		T s = Sprite<T>(name, parent, x, y, w, h);
		s.registerInput = true;
		return s;
	}

	public static TextMesh Text(string name, GameObject parent, float x, float y, string text)
	{
		GameObject go = Obj(name, parent, typeof(MeshRenderer));
		go.transform.position = new Vector3(x, y, 0);
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	// Marks an object tree as a prefab: inactive, instantiated by the code; still found by Wire.
	public static GameObject Prefab(GameObject go)
	{
		EngineHost.MakePrefab(go);
		prefabs.Add(go);
		return go;
	}

	// The Orthello root: "OT" with OT, its child "View" with OTView and Camera. Returns the view.
	public static OTView Root()
	{
		GameObject ot = Obj("OT", null, typeof(OT));
		GameObject view = Obj("View", ot, typeof(Camera));
		return view.AddComponent<OTView>();
	}

	static string Key(string name)
	{
		return name.TrimStart('_').ToLowerInvariant();
	}

	static IEnumerable<GameObject> Candidates()
	{
		foreach (GameObject go in EngineHost.Objects)
			yield return go;
		prefabs.RemoveAll(p => p == null);
		foreach (GameObject p in prefabs.ToArray())
			foreach (GameObject go in Tree(p))
				yield return go;
	}

	static IEnumerable<GameObject> Tree(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform)
			foreach (GameObject g in Tree(child.gameObject))
				yield return g;
	}

	static Object Find(string key, Type type)
	{
		foreach (GameObject go in Candidates())
		{
			if (Key(go.name) != key)
				continue;
			if (type == typeof(GameObject))
				return go;
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = go.GetComponent(type);
				if (c != null)
					return c;
			}
		}
		return null;
	}

	// An asset the scene would hold: blank art and sound, a new skin or material.
	static Object Asset(Type type, string name)
	{
		if (typeof(Texture).IsAssignableFrom(type))
			return Resources.Load(name, typeof(Texture2D)) as Texture;
		if (type == typeof(AudioClip))
			return Resources.Load(name, typeof(AudioClip));
		if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
			return null;
		Object o = (Object)Activator.CreateInstance(type);
		o.name = name;
		return o;
	}

	// Fills the unset inspector fields (public or [SerializeField]) of c's own game class: an Object-typed field from the object
	// named like the field (case-insensitive, leading '_' ignored), else a blank asset; an empty array from every object so named.
	public static void Wire(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(HideInInspector), true))
					continue;
				Type ft = f.FieldType;
				object value = f.GetValue(c);
				string key = Key(f.Name);
				if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
				{
					if (value != null && ((Array)value).Length > 0)
						continue;
					List<Object> found = new List<Object>();
					foreach (GameObject go in Candidates())
						if (Key(go.name) == key)
						{
							Object o = ft.GetElementType() == typeof(GameObject) ? go : go.GetComponent(ft.GetElementType());
							if (o != null)
								found.Add(o);
						}
					Array a = Array.CreateInstance(ft.GetElementType(), found.Count);
					for (int i = 0; i < found.Count; i++)
						a.SetValue(found[i], i);
					f.SetValue(c, a);
				}
				else if (typeof(Object).IsAssignableFrom(ft) && value == null)
					f.SetValue(c, Find(key, ft) ?? Asset(ft, f.Name.TrimStart('_')));
			}
	}

	// Wire for every game component of the scene and of its prefabs; builders call it last.
	public static void WireScene()
	{
		foreach (GameObject go in Candidates())
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
				Wire(m);
	}
}
