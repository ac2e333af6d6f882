// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and the coroutine types (YieldInstruction,
// WaitForSeconds, Coroutine). The frame loop that drives them is in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        static int lastSerial;
        internal readonly int serial = ++lastSerial;   // creation number (not copied by Instantiate)
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && go.activeInHierarchy) EngineHost.Send(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield, as Unity does; refused on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = this;
            c.routine = routine;
            EngineHost.coroutines.Add(c);
            EngineHost.Step(c);
            return c;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;      // not resumed before this frame
        internal float resumeTime;     // nor before this scaled time
        internal Coroutine waitFor;    // nor before this one has finished
    }
}
