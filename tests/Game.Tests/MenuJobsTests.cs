/*
 * Each test boots the game with StartTests.Boot, drives it through Driver taps, presses, keys, raw
 * touches and waits, and then asserts on the text Driver.Show draws, on LevelManager, PlayerPrefs
 * and the save file, or on the log Boot returns. Play.Restart stands in for a second program start
 * on a copy of the save folder, so only state that was saved survives it. The touch test uses a
 * plain listener class whose methods record each call as a string, so the exact sequence
 * TouchManager reports can be compared in one assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 3, 23, 24, 29 and 30, driven as the start program drives them: its scenes, its Driver input.
public class MenuJobsTests
{
	[Fact]
	public void Job3_OptionsTogglesAreKeptAfterARestartAndResetAsksThenYesResets()
	{
		StartTests.Boot();
		Driver.Tap("OptionsButton");
		Driver.Wait(1);
		// The two presses are expected to leave both Music and Sound off, which the count of off
		// toggles checks after the restart.
		Driver.Press("Music");
		Driver.Wait(1);
		Driver.Press("Sound");
		Driver.Wait(1);
		LevelManager.actualLevel = Utils.LEVEL.LEVEL_7;
		// Saves the level and toggles before the restart copies the folder; without this save the
		// restarted program would read the older files.
		PlayerStatInfo.SaveStatInfo();
		Play.Restart();
		Driver.Wait(1);
		Driver.Tap("OptionsButton");
		Driver.Wait(1);
		// MainMenu.Enter has loaded the saved profile: the toggles drawn and the level are those saved before the restart.
		Assert.Equal(2, Driver.Show().Split("gui Toggle \" off\" off").Length - 1);
		Assert.Equal(Utils.LEVEL.LEVEL_7, LevelManager.actualLevel);
		Driver.Press("Reset");
		Driver.Wait(1);
		// Reset first asks for confirmation, so nothing is reset until Yes is pressed.
		Assert.Contains("gui Label \"Delete all progress", Driver.Show());
		Driver.Press("Yes");
		Driver.Wait(1);
		Assert.Equal(Utils.LEVEL.LEVEL_1, LevelManager.actualLevel);
		Assert.Contains("CurrentLevel=LEVEL_1", File.ReadAllText(PlayerSave.FilePath));
		// Escape on the options closes them; the game goes on.
		Driver.Wait(1);
		Driver.Tap("OptionsButton");
		Driver.Wait(1);
		Driver.Key("Escape");
		Driver.Wait(1);
		Assert.False(EngineHost.QuitRequested);
		Assert.DoesNotContain("gui Button \"Back\"", Driver.Show());
	}

	[Fact]
	public void Job23_RatingPromptShowsAtEachMilestoneUntilAcceptedThenNeverAgain()
	{
		List<string> log = StartTests.Boot();
		// A fresh program run: no milestone prompt shown yet by the level menu state (a static that outlives StartGame.Setup).
		typeof(Menu).GetField("_isShowed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Menu.Instance, new bool[8]);
		Utils.LEVEL[] levels = { Utils.LEVEL.LEVEL_3, Utils.LEVEL.LEVEL_6, Utils.LEVEL.LEVEL_9 };
		// Level 3 answers no, so the prompt comes back; level 6 answers yes; level 9, marked null,
		// must show no prompt at all.
		string[] answers = { "no", "yes", null };
		for (int i = 0; i < levels.Length; i++)
		{
			LevelManager.actualLevel = levels[i];
			LoadingManager.LoadScene("Dreams");
			Driver.Wait(3);
			Assert.Equal(answers[i] != null, Driver.Show().Contains("dialog \"Rate!\""));
			if (answers[i] != null)
				Driver.Answer(answers[i]);
		}
		// Only the yes at level 6 opens the store, so exactly one market link is logged.
		Assert.Single(log.FindAll(l => l.StartsWith("OpenURL market://")));
		Assert.Equal(1, PlayerPrefs.GetInt("DontShowRatingAlert"));
	}

	[Fact]
	public void Job24_ALockedModeShowsAToastThatBlocksMenuTapsWhileItShows()
	{
		StartTests.Boot();
		Driver.Tap("ChallengesButton");
		Driver.Wait(0.5f);
		Assert.Contains("gui Label \"Play more 'Fall Asleep' mode to unlock!\"", Driver.Show());
		// Tapped while the toast still shows; after 2.5 s the layer is still the main menu, so
		// this tap was blocked.
		Driver.Tap("DreamGalleryButton");
		Driver.Wait(2.5f);
		Assert.True(LayerManager.CurrentLayer == LayerManager.MainMenuLayer);
		Assert.DoesNotContain("Play more", Driver.Show());
		Driver.Tap("DreamGalleryButton");
		Driver.Wait(2);
		Assert.True(LayerManager.CurrentLayer == LayerManager.GalleryLayer);
	}

	[Fact]
	public void Job29_TheApplicationPausedDuringPlayOpensThePauseMenu()
	{
		StartTests.Boot();
		LoadingManager.LoadScene("Dreams");
		Driver.Wait(2);
		// Four taps get past the opening screens into play, where the pause button is drawn.
		Play.Taps(4);
		Assert.Contains("sprite PauseButton", Driver.Show());
		EngineHost.Pause(true);
		Driver.Wait(1);
		string show = Driver.Show();
		Assert.Contains("gui Button \"Resume\"", show);
		Assert.DoesNotContain("sprite PauseButton", show);
	}

	// A listener as TouchManager calls it: methods found by name, each answering whether it used the event.
	public class GestureListener
	{
		public List<string> Calls = new List<string>();
		/// <summary>
		/// Truncates to whole numbers so the recorded strings stay stable, e.g. (100.0, 100.0)
		/// gives "100,100".
		/// </summary>
		static string At(Vector2 p) { return (int)p.x + "," + (int)p.y; }
		public bool OnTap(int fingers, Vector2 at) { Calls.Add("tap " + fingers + " " + At(at)); return false; }
		public bool OnDragStart(Vector2 at) { Calls.Add("dragstart " + At(at)); return false; }
		public bool OnDrag(Vector2 at) { Calls.Add("drag " + At(at)); return false; }
		public bool OnDragEnd(Vector2 at) { Calls.Add("dragend " + At(at)); return false; }
		public bool OnFlick(int fingers, Vector2 at, int direction, int distance) { Calls.Add("flick " + fingers + " " + At(at) + " " + distance); return false; }
		public bool OnGesture(string gesture) { Calls.Add("gesture " + gesture); return false; }
		public bool OnZoom(bool zoomIn) { Calls.Add("zoom " + zoomIn); return false; }
	}

	/// <summary>
	/// One finger, id 0, in the given phase for exactly one frame; y defaults to 100 so the default
	/// is a horizontal drag.
	/// </summary>
	static void Finger(TouchPhase phase, float x, float y = 100)
	{
		Input.SetTouches(new Touch[] { new Touch(0, new Vector2(x, y), phase) });
		Driver.Frame();
	}

	// Also slip 5 of issue 5: the drag's distance (100) is reported whole, not halved.
	[Fact]
	public void Job30_AListenerGetsTheTapAndDragCallsOfTouchManager()
	{
		StartTests.Boot();
		GestureListener listener = new GestureListener();
		new GameObject("Touch").AddComponent<TouchManager>().AddListener(1, listener);
		Driver.Frame();
		// A begin and an end at the same point on consecutive frames make the tap; two more frames
		// pass before the drag begins.
		Finger(TouchPhase.Began, 100);
		Finger(TouchPhase.Ended, 100);
		Driver.Frame();
		Driver.Frame();
		Finger(TouchPhase.Began, 100);
		Finger(TouchPhase.Moved, 150);
		Finger(TouchPhase.Moved, 200);
		Finger(TouchPhase.Ended, 200);
		Driver.Frame();
		Driver.Frame();
		// The flick's distance is end minus start: 200 - 100 = 100.
		Assert.Equal(new string[] { "tap 1 100,100", "dragstart 150,100", "drag 200,100", "drag 200,100", "drag 200,100", "dragend 200,100", "flick 1 100,100 100" }, listener.Calls);

		// After a two-finger zoom, a drag east then south is still analysed: the gesture is each direction once, "75".
		listener.Calls.Clear();
		for (int i = 0; i < 3; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			// The fingers move apart across three frames (gaps 200, 300, then 400), which
			// TouchManager reports as a zoom.
			Input.SetTouches(new Touch[] { new Touch(0, new Vector2(100 - 50 * i, 100), phase), new Touch(1, new Vector2(300 + 50 * i, 100), phase) });
			Driver.Frame();
		}
		// No touches at all ends the two-finger gesture before the one-finger drag starts.
		Input.SetTouches(new Touch[0]);
		Driver.Frame();
		Driver.Frame();
		Finger(TouchPhase.Began, 100);
		// Ten moves east, x = 130, 160 … 400, and then ten moves south, y = 70, 40 … -200, all 30
		// apart.
		for (int x = 130; x <= 400; x += 30)
			Finger(TouchPhase.Moved, x);
		for (int y = 70; y >= -200; y -= 30)
			Finger(TouchPhase.Moved, 400, y);
		Finger(TouchPhase.Ended, 400, -200);
		Driver.Frame();
		Driver.Frame();
		Assert.Contains(listener.Calls, c => c.StartsWith("zoom "));
		Assert.Equal("gesture 75", listener.Calls[listener.Calls.Count - 1]);
	}
}
