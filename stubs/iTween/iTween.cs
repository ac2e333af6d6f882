// Stand-in for iTween (2.0.x): each tween is an iTween component on its target GameObject that runs over the frames
// in Update with the scaled Time.deltaTime. Arguments come in a Hashtable (int and double values taken as float);
// callbacks (oncomplete, onupdate) go by name through GameObject.SendMessage to their target (default the target).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each tween as an iTween component added to its target: Launch reads the Hashtable
/// arguments, Begin takes the start values once the delay has passed, and Update applies the eased
/// fraction each frame until Complete sets the end value, sends the callbacks by name and removes
/// the component unless it loops.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these six ease types exist in this stub, so Enum.Parse throws on any other name such as
    /// easeInQuad, which iTween accepts.
    /// </summary>
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeOutCubic, easeInOutCubic, punch }
    public enum LoopType { none, loop, pingPong }

    public string type, method, _name;
    public Hashtable tweenArguments;
    public bool isRunning;
    float time = 1f, delay, waited, runningTime;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    float[] from = new float[4], to = new float[4], last = new float[4];
    int valueKind;           // ValueTo: 1 float, 2 Vector2, 3 Vector3, 4 Color
    Vector3[] pathPoints;    // MoveTo along a path: spline control points
    bool stopped;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        // An odd argument count silently drops the last key here, whereas iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punch", "rotation"); }

    // Stops (and removes) every tween on the target, and on its children when asked.
    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
        if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.GetComponents<iTween>()) if (t._name == name) t.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.method = method;
        t.tweenArguments = args;
        t._name = args["name"] as string;
        if (args.Contains("time")) t.time = F(args["time"]);
        if (args.Contains("delay")) t.delay = F(args["delay"]);
        object ease = args["easetype"];
        if (ease is string) t.easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
        else if (ease != null) t.easeType = (EaseType)ease;
        object loop = args["looptype"];
        if (loop is string) t.loopType = (LoopType)Enum.Parse(typeof(LoopType), (string)loop, true);
        else if (loop != null) t.loopType = (LoopType)loop;
    }

    static float F(object o) { return Convert.ToSingle(o); }

    void Dispose()
    {
        stopped = true;
        isRunning = false;
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        if (!isRunning)
        {
            // This stub always uses the scaled delta time and ignores an ignoretimescale argument,
            // which iTween honours.
            waited += Time.deltaTime;
            if (waited < delay) return;
            // No onstart callback is sent when the tween begins in this stub, unlike iTween.
            Begin();
        }
        if (runningTime >= time)
        {
            Complete();
            return;
        }
        Apply(runningTime / time);
        CallBack("onupdate");
        runningTime += Time.deltaTime;
    }

    void Complete()
    {
        Apply(1f);
        if (type == "value") CallBack("onupdate");
        if (loopType == LoopType.none) Dispose();
        else { isRunning = false; waited = 0; runningTime = 0; }
        CallBack("oncomplete");
    }

    // Starts the tween: takes the start values now (after the delay) and stops a running tween of the same kind.
    void Begin()
    {
        isRunning = true;
        runningTime = 0;
        last = new float[4];
        Hashtable a = tweenArguments;
        if (type != "value")
            foreach (iTween t in GetComponents<iTween>())
                if (t != this && t.isRunning && !t.stopped && t.type == type && t.method == method) t.Dispose();
        if (type == "move" && method == "to")
        {
            if (a.Contains("path")) { MakePath((Vector3[])a["path"]); return; }
            // This stub always sets the world position and ignores an islocal argument, which
            // iTween honours by moving the local position.
            Set(from, transform.position);
            Set(to, a.Contains("position") ? (Vector3)a["position"] : transform.position);
        }
        else if (type == "scale")
        {
            Set(from, transform.localScale);
            Set(to, a.Contains("scale") ? (Vector3)a["scale"] : transform.localScale);
        }
        else if (type == "value")
        {
            valueKind = Read(from, a["from"]);
            Read(to, a["to"]);
            return;
        }
        else
        {
            // MoveBy and punches run from zero to the amount.
            from = new float[4];
            to = new float[4];
            if (a.Contains("amount")) Set(to, (Vector3)a["amount"]);
        }
        string[] axes = { "x", "y", "z" };
        for (int i = 0; i < 3; i++) if (a.Contains(axes[i])) to[i] = F(a[axes[i]]);
    }

    static void Set(float[] v, Vector3 p) { v[0] = p.x; v[1] = p.y; v[2] = p.z; }

    // ValueTo's from/to: float, Vector2, Vector3 or Color; returns the kind.
    static int Read(float[] v, object o)
    {
        if (o is Vector2) { Vector2 p = (Vector2)o; v[0] = p.x; v[1] = p.y; return 2; }
        if (o is Vector3) { Set(v, (Vector3)o); return 3; }
        if (o is Color) { Color c = (Color)o; v[0] = c.r; v[1] = c.g; v[2] = c.b; v[3] = c.a; return 4; }
        v[0] = F(o);
        return 1;
    }

    // Catmull-Rom control points through the nodes, starting from the current position when it is not the first node.
    void MakePath(Vector3[] nodes)
    {
        int skip = transform.position == nodes[0] ? 1 : 0;
        pathPoints = new Vector3[nodes.Length + 3 - skip];
        if (skip == 0) pathPoints[1] = transform.position;
        Array.Copy(nodes, 0, pathPoints, 2 - skip, nodes.Length);
        int n = pathPoints.Length;
        pathPoints[0] = pathPoints[1] + (pathPoints[1] - pathPoints[2]);
        pathPoints[n - 1] = pathPoints[n - 2] + (pathPoints[n - 2] - pathPoints[n - 3]);
    }

    static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int cur = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    float[] Eased(float p)
    {
        float[] v = new float[4];
        for (int i = 0; i < 4; i++) v[i] = type == "punch" ? Punch(to[i], p) : Ease(from[i], to[i], p);
        return v;
    }

    void Apply(float p)
    {
        if (pathPoints != null) { transform.position = Interp(pathPoints, Ease(0, 1, p)); return; }
        float[] v = Eased(p);
        Vector3 v3 = new Vector3(v[0], v[1], v[2]);
        Vector3 step = v3 - new Vector3(last[0], last[1], last[2]);
        last = v;
        if (type == "move" && method == "to") transform.position = v3;
        else if (type == "move") transform.position += step;
        else if (type == "scale") transform.localScale = v3;
        else if (type == "punch") transform.Rotate(step.x, step.y, step.z);
    }

    object CurrentValue()
    {
        switch (valueKind)
        {
            case 2: return new Vector2(last[0], last[1]);
            case 3: return new Vector3(last[0], last[1], last[2]);
            case 4: return new Color(last[0], last[1], last[2], last[3]);
            default: return last[0];
        }
    }

    void CallBack(string kind)
    {
        string methodName = tweenArguments[kind] as string;
        if (methodName == null) return;
        object arg = type == "value" && kind == "onupdate" ? CurrentValue() : tweenArguments[kind + "params"];
        GameObject target = tweenArguments[kind + "target"] as GameObject;
        (target != null ? target : gameObject).SendMessage(methodName, arg);
    }

    // Penner equations as iTween writes them: from start to end at the eased fraction.
    float Ease(float start, float end, float value)
    {
        end -= start;
        switch (easeType)
        {
            case EaseType.linear: return start + end * value;
            case EaseType.easeInExpo: return end * (float)Math.Pow(2, 10 * (value - 1)) + start;
            case EaseType.easeOutCubic: value--; return end * (value * value * value + 1) + start;
            case EaseType.easeInOutCubic:
                value /= 0.5f;
                if (value < 1) return end / 2 * value * value * value + start;
                value -= 2;
                return end / 2 * (value * value * value + 2) + start;
            case EaseType.punch: return start + Punch(end, value);
            default: return end * (-(float)Math.Pow(2, -10 * value) + 1) + start;
        }
    }

    static float Punch(float amplitude, float value)
    {
        if (value == 0 || value == 1) return 0;
        float period = 0.3f;
        return amplitude * (float)Math.Pow(2, -10 * value) * (float)Math.Sin(value * (2 * Math.PI) / period);
    }
}
