using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// The player's hand: taps, drags, GUI clicks, keys and dialog answers on the running game, and `show`, which lists
// what is on screen with names that Tap and Drag take. Program and the tests drive the game through it.
public static class Driver
{
	const int Held = 3, StepFrames = 6;
	static readonly Dictionary<GameObject, int> numbers = new Dictionary<GameObject, int>();
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
	static string scene;

	// After a boot: names start afresh, and the first scene is printed.
	public static void Booted()
	{
		numbers.Clear();
		counts.Clear();
		scene = Application.loadedLevelName;
		EngineHost.Log("Scene " + scene);
	}

	// One frame; prints the scene when another has been loaded.
	public static void Frame()
	{
		EngineHost.Frame();
		if (Application.loadedLevelName != scene)
		{
			scene = Application.loadedLevelName;
			EngineHost.Log("Scene " + scene);
		}
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds && !EngineHost.QuitRequested; t += EngineHost.FixedStep)
			Frame();
	}

	// The pointer at a screen point (pixels, y bottom-up), held or not, for that many frames.
	public static void Pointer(Vector2 screen, bool held, int frames)
	{
		Input.SetMouse(new Vector3(screen.x, screen.y, 0), held);
		for (int i = 0; i < frames; i++)
			Frame();
	}

	// The object's centre on screen (pixels, y bottom-up as Input.mousePosition).
	static Vector2 OnScreen(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	public static void Tap(string name)
	{
		Vector2 p = OnScreen(Find(name));
		Pointer(p, true, Held);
		Pointer(p, false, 1);
	}

	// Press on the first object, move through the others (following them if they move), release on the last.
	public static void Drag(params string[] names)
	{
		GameObject[] targets = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			targets[i] = Find(names[i]);
		Vector2 at = OnScreen(targets[0]);
		Pointer(at, true, 2);
		for (int i = 1; i < targets.Length; i++)
			for (int f = 1; f <= StepFrames; f++)
			{
				Vector2 to = targets[i] != null ? OnScreen(targets[i]) : at;
				at = at + (to - at) * (1f / (StepFrames + 1 - f));
				Pointer(at, true, 1);
			}
		Pointer(at, false, 1);
	}

	// Click the GUI button or toggle that the last frame drew with this text.
	public static void Press(string label)
	{
		foreach (GUI.Drawn d in GUI.LastFrame)
			if ((d.Kind == "Button" || d.Kind == "Toggle") && d.Text.Trim() == label)
			{
				Click(d.ScreenRect.x + d.ScreenRect.width / 2, d.ScreenRect.y + d.ScreenRect.height / 2);
				return;
			}
		throw new ArgumentException("no GUI button \"" + label + "\" on screen");
	}

	// A click at a screen point given from the top-left corner, as show prints places.
	public static void Click(float x, float y)
	{
		Vector2 p = new Vector2(x, Screen.height - y);
		Pointer(p, true, 1);
		Pointer(p, false, 1);
	}

	public static void Key(string key)
	{
		KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
		Input.SetKey(k, true);
		Frame();
		Input.SetKey(k, false);
		Frame();
	}

	public static void Answer(string answer)
	{
		if (!DialogManager.Instance.IsOpen)
			throw new ArgumentException("no dialog open");
		DialogManager.Instance.Answer(answer.ToLowerInvariant() != "no");
	}

	static bool Live(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// Numbers the live objects of this name not numbered yet, in creation order.
	static void Number(string name)
	{
		foreach (GameObject o in EngineHost.Objects)
			if (o.name == name && Live(o) && !numbers.ContainsKey(o))
			{
				int n;
				counts.TryGetValue(name, out n);
				numbers[o] = counts[name] = n + 1;
			}
	}

	// The name show gives: the object's own name when no other live object has it, else NAME#N (N kept for the object's life).
	public static string NameOf(GameObject go)
	{
		int same = 0;
		foreach (GameObject o in EngineHost.Objects)
			if (o.name == go.name && Live(o))
				same++;
		if (same < 2 && !numbers.ContainsKey(go))
			return go.name;
		Number(go.name);
		return go.name + "#" + numbers[go];
	}

	public static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash >= 0)
			Number(name.Substring(0, hash));
		foreach (GameObject go in EngineHost.Objects)
		{
			if (!Live(go))
				continue;
			int n;
			if (hash < 0 ? go.name == name : go.name == name.Substring(0, hash) && numbers.TryGetValue(go, out n) && n.ToString() == name.Substring(hash + 1))
				return go;
		}
		throw new ArgumentException("no object \"" + name + "\" on screen");
	}

	static string Num(float v)
	{
		return Mathf.RoundToInt(v).ToString(CultureInfo.InvariantCulture);
	}

	// Visible sprites that are on screen, visible texts, the last frame's GUI and the open dialog.
	public static string Show()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject go in EngineHost.Objects)
		{
			if (!Live(go) || go.renderer != null && !go.renderer.enabled)
				continue;
			OTSprite sprite = go.GetComponent<OTSprite>();
			TextMesh text = go.GetComponent<TextMesh>();
			Vector2 p = OnScreen(go);
			if (sprite != null && sprite.visible)
			{
				Vector2 size = go.transform.lossyScale;
				if (size.x == 0 || size.y == 0 || p.x + size.x / 2 <= 0 || p.x - size.x / 2 >= Screen.width || p.y + size.y / 2 <= 0 || p.y - size.y / 2 >= Screen.height)
					continue;
				s.Append("sprite " + NameOf(go) + " image " + (sprite.image != null ? sprite.image.name : "-") + " at " + Num(p.x) + "," + Num(Screen.height - p.y) + " size " + Num(size.x) + "x" + Num(size.y) + "\n");
			}
			else if (text != null && !string.IsNullOrEmpty(text.text) && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
				s.Append("text " + NameOf(go) + " \"" + text.text.Replace("\n", "\\n") + "\" at " + Num(p.x) + "," + Num(Screen.height - p.y) + "\n");
		}
		foreach (GUI.Drawn d in GUI.LastFrame)
			s.Append("gui " + d.Kind + " \"" + d.Text + "\"" + (d.Kind == "Toggle" ? (d.Value ? " on" : " off") : "") + " at " + Num(d.ScreenRect.x) + "," + Num(d.ScreenRect.y) + " size " + Num(d.ScreenRect.width) + "x" + Num(d.ScreenRect.height) + "\n");
		if (DialogManager.Instance.IsOpen)
			s.Append("dialog \"" + DialogManager.Instance.Title + "\" \"" + DialogManager.Instance.Message + "\" [" + string.Join(" | ", DialogManager.Instance.Buttons) + "]\n");
		return s.ToString();
	}
}
