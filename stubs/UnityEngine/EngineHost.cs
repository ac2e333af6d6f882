// Stand-in for the Unity engine's player loop and scene manager: keeps every object and component, runs the frame
// (Start, Update, coroutines, LateUpdate, trigger overlaps, OnGUI, deferred Destroy, level load) and loads scenes
// through builders registered by the start program. Not a Unity API: this is the host's control surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static Dictionary<string, Type> types = new Dictionary<string, Type>();
        static Dictionary<long, SphereCollider[]> touching = new Dictionary<long, SphereCollider[]>();
        static List<Component> deferred = new List<Component>();
        static bool loading;
        static int frame;

        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingLoad;

        /// <summary>
        /// Each Frame passes this fixed step to Time.Advance instead of the measured frame time
        /// that Unity uses, so game time depends only on how many frames are run. For example, 30
        /// frames advance it by one second.
        /// </summary>
        public static float FixedStep = 1 / 30f;
        public static string ResourcesPath = "Resources";
        public static bool QuitRequested;
        public static Action<string> Log = Console.WriteLine;

        // All live scene objects (prefabs left out), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                List<GameObject> live = new List<GameObject>();
                foreach (GameObject go in gameObjects)
                    if (!go.destroyed && !go.isPrefab) live.Add(go);
                return live;
            }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void Reset()
        {
            foreach (GameObject go in gameObjects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            gameObjects.Clear();
            components.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            deferred.Clear();
            touching.Clear();
            pendingLoad = null;
            loading = false;
            frame = 0;
            QuitRequested = false;
            Application.loadedLevelName = null;
            Time.ResetAll();
            Input.ResetAll();
            GUI.BeginFrame();
            GUI.EndFrame();
            Screen.SetSize(640, 960);
        }

        public static void LoadLevelNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Log("Error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Objects)
                if (go.transform.parentT == null && !go.ddol) DestroyNow(go);
            Compact();
            Application.loadedLevelName = name;
            loading = true;
            try { build(); }
            finally { loading = false; }
            List<Component> created = deferred;
            deferred = new List<Component>();
            foreach (Component c in created) Awaken(c);
        }

        public static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        public static void Frame()
        {
            Input.BeginFrame();
            Time.Advance(FixedStep);
            frame++;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.started && Running(c))
                {
                    c.started = true;
                    Send(c, "Start", null);
                }
            Component[] all = components.ToArray();
            Each(all, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (frame >= co.resumeFrame && Time.time + 1e-4f >= co.resumeTime && (co.waitFor == null || co.waitFor.done)) Step(co);
            }
            coroutines.RemoveAll(delegate (Coroutine co) { return co.done; });
            Each(all, "LateUpdate");
            // Trigger overlaps are found here, once per Frame after LateUpdate; Unity sends
            // trigger messages from its physics step, which runs before Update.
            Overlaps();
            GUI.BeginFrame();
            Each(all, "OnGUI");
            GUI.EndFrame();
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Compact();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadLevelNow(name);
            }
        }

        // Sends OnApplicationPause(paused) to the MonoBehaviours of active objects.
        public static void Pause(bool paused)
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnApplicationPause", paused);
        }

        static bool Running(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled;
        }

        static void Each(Component[] all, string message)
        {
            foreach (Component c in all)
                if (c.started && Running(c)) Send(c, message, null);
        }

        static void Compact()
        {
            gameObjects.RemoveAll(delegate (GameObject go) { return go.destroyed; });
            components.RemoveAll(delegate (Component c) { return c.destroyed; });
        }

        // Awake (then OnEnable) once the object is active; during a scene builder it waits for the builder to end.
        internal static void Awaken(Component c)
        {
            if (loading) { deferred.Add(c); return; }
            if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake", null);
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable", null);
        }

        // Applies an activation change to go's tree and sends Awake/OnEnable/OnDisable where activeInHierarchy flipped.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go.transform, tree);
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
            change();
            if (loading) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (now && !c.awoken) Awaken(c);
                    else if (b != null && b.enabled && c.awoken && !c.destroyed) Send(c, now ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        static void CollectTree(Transform t, List<GameObject> tree)
        {
            tree.Add(t.gameObject);
            foreach (Transform child in t.children) CollectTree(child, tree);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                go.transform.destroyed = true;
                go.destroyed = true;
            }
            else if (comp != null && !(comp is Transform))
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b.enabled && comp.awoken && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable", null);
                if (comp.awoken) Send(comp, "OnDestroy", null);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else if (comp == null) obj.destroyed = true;
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.resumeFrame = frame + 1;
            co.resumeTime = 0;
            co.waitFor = null;
            if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is Coroutine) co.waitFor = (Coroutine)y;
            else if (y is IEnumerator) co.waitFor = co.owner.StartCoroutine((IEnumerator)y);
        }

        // Trigger pairs: SphereColliders of different object trees whose circles overlap in x,y.
        static void Overlaps()
        {
            List<SphereCollider> live = new List<SphereCollider>();
            foreach (Component c in components)
                if (c is SphereCollider && !c.destroyed && c.gameObject.activeInHierarchy) live.Add((SphereCollider)c);
            Dictionary<long, SphereCollider[]> now = new Dictionary<long, SphereCollider[]>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    SphereCollider a = live[i], b = live[j];
                    // A pair under one root never triggers here. Neither a Rigidbody nor a trigger
                    // flag is checked. Unity sends trigger messages only when one of the colliders
                    // has a Rigidbody and one is a trigger, and it can pair colliders within one
                    // hierarchy.
                    if (a.transform.root == b.transform.root) continue;
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Only x and y are compared, unlike Unity's 3D sphere test. For example,
                    // radius 0.5 at scale 1 on both, at (0,0,0) and (0.9,0,50): dx² is 0.81 and r²
                    // is 1, so they overlap even 50 units apart in z.
                    float dx = pa.x - pb.x, dy = pa.y - pb.y, r = a.worldRadius + b.worldRadius;
                    if (dx * dx + dy * dy < r * r) now[((long)a.serial << 32) | (uint)b.serial] = new SphereCollider[] { a, b };
                }
            foreach (KeyValuePair<long, SphereCollider[]> p in now)
                if (!touching.ContainsKey(p.Key)) Trigger(p.Value[0], p.Value[1], "OnTriggerEnter");
            foreach (KeyValuePair<long, SphereCollider[]> p in touching)
                if (!now.ContainsKey(p.Key) && p.Value[0] && p.Value[1] && p.Value[0].gameObject.activeInHierarchy && p.Value[1].gameObject.activeInHierarchy)
                    Trigger(p.Value[0], p.Value[1], "OnTriggerExit");
            touching = now;
        }

        static void Trigger(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray()) if (!c.destroyed) Send(c, message, b);
            foreach (Component c in b.gameObject.components.ToArray()) if (!c.destroyed) Send(c, message, a);
        }

        // Calls a message method on a MonoBehaviour if its class (or a base class) declares one.
        internal static void Send(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null) Invoke(c, m, arg);
        }

        internal static void Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
                // Any message method that returns IEnumerator is started as a coroutine here,
                // Update and LateUpdate included; Unity does this only for some messages, such as
                // Start and the trigger messages, and not for Update.
                if (result is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
        }

        // Unity logs a script's exception and goes on with the frame.
        static void LogException(Exception e) { Log("Error: " + e); }

        // The most derived declaration (public or not) with that name and at most one parameter; cached per type.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            byName[name] = found;
            return found;
        }

        internal static Type FindType(string className)
        {
            Type found;
            if (types.TryGetValue(className, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                    if (found == null && t != null && t.Name == className && typeof(Component).IsAssignableFrom(t)) found = t;
            }
            types[className] = found;
            return found;
        }
    }
}
