// Stand-in for UnityEngine's Object: names, "fake null" after destruction, Destroy, Instantiate (tree copy with
// reference remapping), DontDestroyOnLoad and FindSceneObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return !Alive(y);
            if ((object)y == null) return !Alive(x);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return Alive(exists); }

        // Destruction is carried out at the end of the frame; until then the object still works.
        public static void Destroy(Object obj) { if (Alive(obj)) EngineHost.toDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored here, so every object goes to DestroyNow, whereas Unity destroys
        /// assets only when allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component) go = ((Component)target).gameObject;
            if (go != null) go.ddol = true;
        }

        public static Object[] FindSceneObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            if (src == null)
            {
                // An object that is neither a GameObject nor a component is copied shallowly with
                // MemberwiseClone, so its arrays, lists and referenced objects stay shared with
                // the original, whereas Unity copies the serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            if (src.isPrefab) root.activeSelf = true;
            List<Component> made = new List<Component>();
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                CopyFields(from, (Component)pair.Value, map);
                made.Add((Component)pair.Value);
            }
            foreach (Component c in made) EngineHost.Awaken(c);
            return comp != null ? map[comp] : root;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            GameObject go = copy is Component ? ((Component)copy).gameObject : (GameObject)copy;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return copy;
        }

        // Builds the copied objects and their (not yet filled) components; Awake waits until all fields are copied.
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            t.parentT = parent;
            if (parent != null) parent.children.Add(t);
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = go.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in src.transform.children)
                if (!child.destroyed) CopyTree(child.gameObject, t, map);
            return go;
        }

        // Copies every instance field of the component's classes (engine bookkeeping of Object, Component and
        // MonoBehaviour excluded); arrays and List<> get fresh copies; references into the copied tree are remapped.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity copies only serialized fields, but here private and [NonSerialized] fields
            // also take the original's values instead of their initial ones. Values of other
            // classes or structs, such as a Dictionary or a nested class, are shared or copied as
            // they are, and any Unity objects inside them keep pointing to the original's objects.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType(), value);
                if (!value.GetType().GetGenericArguments()[0].IsValueType)
                    for (int i = 0; i < list.Count; i++) list[i] = Remap(list[i], map);
                return list;
            }
            return value;
        }
    }
}
