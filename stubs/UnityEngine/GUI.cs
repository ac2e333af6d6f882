// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState, RectOffset):
// records what is drawn each frame and answers clicks from the simulated pointer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        // Hook: one drawn control. ScreenRect is in screen pixels, y top-down, after GUI.matrix and the window offset.
        public class Drawn
        {
            public string Kind;
            public string Text;
            public Rect ScreenRect;
            public bool Value;
            public override string ToString() { return Kind + " \"" + Text + "\" " + ScreenRect; }
        }

        static List<Drawn> drawing = new List<Drawn>();
        static Vector2 offset;         // top-left of the enclosing window, in GUI space
        static Rect? clip;             // the enclosing window's rect on screen
        static string hot;             // the control button 0 went down on (kind and text), as Unity's hot control

        static Color m_color = Color.white;
        static Matrix4x4 m_matrix = Matrix4x4.identity;

        public static Color color { get { return m_color; } set { m_color = value; } }
        public static GUISkin skin { get; set; }
        public static Matrix4x4 matrix { get { return m_matrix; } set { m_matrix = value; } }

        // Hook: what the last finished frame drew.
        public static List<Drawn> LastFrame = new List<Drawn>();

        // Hook: start of the OnGUI pass (state back to Unity's defaults).
        public static void BeginFrame()
        {
            drawing = new List<Drawn>();
            matrix = Matrix4x4.identity;
            color = Color.white;
            skin = null;
            offset = Vector2.zero;
            clip = null;
            if (Input.GetMouseButtonDown(0)) hot = null;
        }

        // Hook: end of the OnGUI pass.
        public static void EndFrame() { LastFrame = drawing; }

        public static void Label(Rect position, string text) { Record("Label", position, text, false); }

        public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text, false)); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Clicked(Record("Toggle", position, text, value)) ? !value : value;
        }

        // The window function runs at once, with its controls offset by the window's position and clipped to it.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Drawn w = Record("Window", clientRect, text, false);
            Vector2 oldOffset = offset;
            Rect? oldClip = clip;
            offset = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
            clip = w.ScreenRect;
            try { func(id); }
            finally { offset = oldOffset; clip = oldClip; }
            return clientRect;
        }

        static Drawn Record(string kind, Rect r, string text, bool value)
        {
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(offset.x + r.x, offset.y + r.y, 0f));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(offset.x + r.xMax, offset.y + r.yMax, 0f));
            Drawn d = new Drawn();
            d.Kind = kind;
            d.Text = text;
            d.Value = value;
            d.ScreenRect = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
            drawing.Add(d);
            return d;
        }

        // A click is a press of button 0 on the control (drawn then) and the release on it, inside the enclosing window.
        static bool Clicked(Drawn d)
        {
            Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            bool inside = d.ScreenRect.Contains(p) && (clip == null || clip.Value.Contains(p));
            if (Input.GetMouseButtonDown(0) && inside) hot = d.Kind + d.Text;
            return Input.GetMouseButtonUp(0) && inside && hot == d.Kind + d.Text;
        }
    }

    public sealed class GUISkin : Object
    {
        GUIStyle m_button = new GUIStyle();
        public GUIStyle button { get { return m_button; } set { m_button = value; } }
    }

    public sealed class GUIStyle
    {
        GUIStyleState m_normal = new GUIStyleState();
        RectOffset m_padding = new RectOffset();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            m_normal.background = other.m_normal.background;
            m_padding = new RectOffset(other.m_padding.left, other.m_padding.right, other.m_padding.top, other.m_padding.bottom);
            alignment = other.alignment;
        }

        public GUIStyleState normal { get { return m_normal; } }
        public RectOffset padding { get { return m_padding; } }
        public TextAnchor alignment { get; set; }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public sealed class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
