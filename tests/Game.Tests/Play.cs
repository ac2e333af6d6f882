using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The tests' shared hand on the game, over Driver: the state check, a restart, dialog answers, the way into play, a bounded wait and
// the line-drawing player. Every loop is bounded (a hang would stall the whole run); the tests assert after it.
public static class Play
{
	public static bool In(FSMState<GameManager> state)
	{
		return GameManager.GetCurrentState == state;
	}

	// The program started again on this save folder's files: a copy of them, as the profile is read from a folder once.
	public static void Restart()
	{
		string again = Application.persistentDataPath + "-again";
		Directory.CreateDirectory(again);
		foreach (string file in Directory.GetFiles(Application.persistentDataPath))
			File.Copy(file, Path.Combine(again, Path.GetFileName(file)));
		StartGame.Setup(again);
	}

	// Answers the open dialogs (at most 10 in a row).
	public static void Answer(string answer = "no")
	{
		for (int i = 0; i < 10 && DialogManager.Instance.IsOpen; i++)
			Driver.Answer(answer);
	}

	// Taps the middle of the screen n times, waiting after each (the intro, the text, the goal, ...).
	public static void Taps(int n, float wait = 2)
	{
		for (int i = 0; i < n; i++)
		{
			Driver.Click(320, 480);
			Driver.Wait(wait);
		}
	}

	// From the level menu into play: Into the dream, then the background, the text and the goal.
	public static void IntoDream(float wait = 2)
	{
		Driver.Tap("IntoDreamButton");
		Driver.Wait(wait);
		Taps(4);
	}

	// A mode past its trial gate, as the menu goes on after it (SwitchToLayer): its layer, its button, then Play.
	public static void Mode(OTObject layer, string button)
	{
		LayerManager.SwitchToLayer(layer);
		Driver.Wait(1);
		Driver.Tap(button);
		Driver.Wait(2);
		Driver.Press("Play");
		Driver.Wait(3);
	}

	// Waits in steps until done holds or the time is up; whether it holds.
	public static bool Until(Func<bool> done, float seconds, float step = 0.5f)
	{
		for (float t = 0; t < seconds && !done(); t += step)
			Driver.Wait(step);
		return done();
	}

	// The elements on screen above the bottom bar (it takes the taps over it).
	// The elements on screen above the bottom bar (it takes the taps over it).
	public static List<FreeElement> OnScreen()
	{
		return GameManager.GetListElement().FindAll(e => e != null && !e.isDestroy && e.position.y < 380 && e.position.y > -360);
	}

	// Whether a straight drag from x to y passes clear of every other element's touch circle (radius 0.7 of its size).
	static bool Clear(FreeElement x, FreeElement y, List<FreeElement> els)
	{
		Vector2 d = y.position - x.position;
		return els.TrueForAll(z => z == x || z == y
			|| Vector2.Distance(z.position, x.position + d * Mathf.Clamp01(Vector2.Dot(z.position - x.position, d) / d.sqrMagnitude)) > 0.7f * z.size.x + 20);
	}

	static bool Linkable(FreeElement e)
	{
		return e.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE && e.GetElementType() != Utils.FREE_ELEMENT_TYPE.DANDELION;
	}

	// The names (as show gives them) of the two nearest on-screen elements, no nightmare or dandelion: the first of this type
	// or types (flags; any when EMPTY), the second of the same type or (same false) another; with no other element on the way when clear.
	public static string[] Pair(Utils.FREE_ELEMENT_TYPE type, bool same = true, bool clear = true)
	{
		List<FreeElement> els = OnScreen();
		FreeElement a = null, b = null;
		foreach (FreeElement x in els)
			foreach (FreeElement y in els)
				if (x != y && Linkable(x) && Linkable(y) && (type == Utils.FREE_ELEMENT_TYPE.EMPTY || (x.GetElementType() & type) != 0)
					&& (y.GetElementType() == x.GetElementType()) == same
					&& (a == null || Vector2.Distance(x.position, y.position) < Vector2.Distance(a.position, b.position)) && (!clear || Clear(x, y, els)))
				{
					a = x;
					b = y;
				}
		return a == null ? null : new string[] { Driver.NameOf(a.gameObject), Driver.NameOf(b.gameObject) };
	}

	// Plays on until done, at most seconds long in steps of step: taps away a "Tap to continue" (or, when tutorial is given, a
	// running tutorial after that many seconds), and while draw holds (always when null) drags (by drag when given) through
	// the pair of one type Pair finds, of the goal type first.
	public static void Lines(Func<bool> done, float seconds, Func<bool> draw = null, Utils.FREE_ELEMENT_TYPE goal = Utils.FREE_ELEMENT_TYPE.EMPTY,
		bool clear = true, float step = 0.25f, float tutorial = 0, Action<string[]> drag = null)
	{
		for (float t = 0; t < seconds && !done(); t += step)
		{
			if (tutorial > 0 && Flow4Gameplay.Instance.IsTutorial)
			{
				Driver.Wait(tutorial);
				Driver.Click(320, 480);
			}
			else if (Driver.Show().Contains("\"Tap to continue\""))
				Driver.Click(320, 480);
			string[] pair = draw == null || draw() ? Pair(goal, true, clear) ?? Pair(Utils.FREE_ELEMENT_TYPE.EMPTY, true, clear) : null;
			if (pair != null)
				(drag ?? Driver.Drag)(pair);
			Driver.Wait(step);
		}
	}
}
