// Stand-in for UnityEngine's Input, Touch, TouchPhase, KeyCode, Time and Screen, driven by the hooks the host calls each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    // Unity's key codes (numbers as in Unity); only a few keys are needed.
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public struct Touch
    {
        int m_fingerId;
        Vector2 m_position, m_delta;
        TouchPhase m_phase;

        // Hook: the driver builds touches.
        public Touch(int fingerId, Vector2 position, TouchPhase phase) : this(fingerId, position, phase, Vector2.zero) { }
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition)
        {
            m_fingerId = fingerId; m_position = position; m_phase = phase; m_delta = deltaPosition;
        }

        public int fingerId { get { return m_fingerId; } }
        public Vector2 position { get { return m_position; } }
        public Vector2 deltaPosition { get { return m_delta; } }
        public TouchPhase phase { get { return m_phase; } }
    }

    public sealed class Input
    {
        static Vector3 pendingMouse, mouse;
        static bool pendingHeld, held, down, up;
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static Touch[] pendingTouches = new Touch[0], current = new Touch[0];

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        // Only button 0 (left button / first finger) is simulated.
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        // Hook: pointer state (screen pixels, y bottom-up) taking effect at the next BeginFrame.
        public static void SetMouse(Vector3 screenPosition, bool held) { pendingMouse = screenPosition; pendingHeld = held; }

        // Hook: key state taking effect at the next BeginFrame.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) pendingKeys.Add(key); else pendingKeys.Remove(key);
        }

        // Hook: the touches of the next frame. After that frame they carry on as Stationary
        // (Began/Moved) or are gone (Ended/Canceled), as a finger that does not move.
        public static void SetTouches(Touch[] touches) { pendingTouches = touches ?? new Touch[0]; }

        // Hook: publishes the state set since the last frame and computes the down/up edges.
        public static void BeginFrame()
        {
            mouse = pendingMouse;
            down = pendingHeld && !held;
            up = !pendingHeld && held;
            held = pendingHeld;
            keysUp.Clear();
            foreach (KeyCode k in keys) if (!pendingKeys.Contains(k)) keysUp.Add(k);
            keys = new HashSet<KeyCode>(pendingKeys);
            current = pendingTouches;
            List<Touch> next = new List<Touch>();
            foreach (Touch t in current)
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    next.Add(new Touch(t.fingerId, t.position, TouchPhase.Stationary));
            pendingTouches = next.ToArray();
        }

        public static void ResetAll()
        {
            pendingMouse = mouse = Vector3.zero;
            pendingHeld = held = down = up = false;
            pendingKeys.Clear(); keys.Clear(); keysUp.Clear();
            pendingTouches = new Touch[0]; current = new Touch[0];
            multiTouchEnabled = false;
        }
    }

    public sealed class Time
    {
        static float m_timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return m_timeScale; } set { m_timeScale = value; } }

        // Hook: one frame of `step` real seconds.
        public static void Advance(float step)
        {
            deltaTime = step * m_timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        public static void ResetAll()
        {
            deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; m_timeScale = 1f;
        }
    }

    public sealed class Screen
    {
        static int m_width = 640, m_height = 960;

        public static int width { get { return m_width; } }
        public static int height { get { return m_height; } }

        // Hook: the device screen size in pixels.
        public static void SetSize(int w, int h) { m_width = w; m_height = h; }
    }
}
