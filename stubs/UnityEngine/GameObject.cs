// Stand-in for UnityEngine's GameObject: components, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, ddol, isPrefab;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.go = this;
            components.Add(m_transform);
            EngineHost.gameObjects.Add(this);
            EngineHost.components.Add(m_transform);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf
        {
            get { return activeSelf_; }
            internal set { activeSelf_ = value; }
        }
        public bool activeInHierarchy
        {
            get { return !isPrefab && activeSelf_ && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value) { EngineHost.ChangeActivation(this, delegate { activeSelf_ = value; }); }

        public void SetActiveRecursively(bool state)
        {
            EngineHost.ChangeActivation(this, delegate { SetTree(transform, state); });
        }

        static void SetTree(Transform t, bool state)
        {
            t.gameObject.activeSelf_ = state;
            foreach (Transform child in t.children) SetTree(child, state);
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in EngineHost.Objects)
            {
                if (go.name != parts[0] || (rooted && go.transform.parentT != null)) continue;
                Transform t = parts.Length > 1 ? go.transform.FindChild(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType);
            EngineHost.Awaken(c);
            return c;
        }

        public Component AddComponent(string className)
        {
            Type type = EngineHost.FindType(className);
            if (type == null) Debug.LogError("AddComponent: class '" + className + "' not found");
            return type == null ? null : AddComponent(type);
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            EngineHost.components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) found.Add((T)c);
            return found.ToArray();
        }

        // Like Unity's default: this object and its descendants that are active.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : Component
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        // Calls the method on every MonoBehaviour of this object (enabled or not), with the value if it takes one.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour && !c.destroyed ? EngineHost.FindMethod(c.GetType(), methodName) : null;
                if (m == null) continue;
                received = true;
                EngineHost.Invoke(c, m, value);
            }
            if (!received) EngineHost.Log("SendMessage " + methodName + " has no receiver!");
        }
    }
}
