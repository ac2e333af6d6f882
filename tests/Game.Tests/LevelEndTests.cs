using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8, 9, 10 and 11: mana, level complete, level failed and the restart screen, driven as the start program drives
// them. Levels are set up as the saved level (as LevelManager.SetTmpLevel does); the trial flag stays on.
public class LevelEndTests
{
	static bool In(FSMState<GameManager> state)
	{
		return GameManager.GetCurrentState == state;
	}

	// From a fresh boot with this saved level through the level menu, the intro, the text and the goal.
	static void IntoLevel(Utils.LEVEL level)
	{
		StartTests.Boot();
		PlayerStatInfo.IsShoopTutorialEnter = false;
		LevelManager.actualLevel = level;
		Driver.Tap("FallAsleepButton");
		Driver.Wait(4);
		while (DialogManager.Instance.IsOpen)
			Driver.Answer("no");
		Driver.Tap("IntoDreamButton");
		Driver.Wait(2);
		for (int i = 0; i < 4; i++)
		{
			Driver.Click(320, 480);
			Driver.Wait(2);
		}
	}

	static List<FreeElement> OnScreen()
	{
		return GameManager.GetListElement().FindAll(e => e != null && !e.isDestroy && Mathf.Abs(e.position.y) < 380);
	}

	// Plays on until done (at most 200 s): taps away the tutorials' "Tap to continue", and while draw holds drags
	// through the two nearest on-screen elements of one type (of the goal type first) with no other element between.
	static void Play(Func<bool> done, Func<bool> draw, Utils.FREE_ELEMENT_TYPE goal)
	{
		for (float t = 0; t < 200 && !done(); t += 0.25f)
		{
			if (Driver.Show().Contains("\"Tap to continue\""))
				Driver.Click(320, 480);
			List<FreeElement> els = OnScreen();
			var pairs = from x in els from y in els
				where x != y && x.GetElementType() == y.GetElementType() && x.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE
					&& x.GetElementType() != Utils.FREE_ELEMENT_TYPE.DANDELION
					&& els.All(z => z == x || z == y || Vector2.Distance(z.position, x.position + (y.position - x.position)
						* Mathf.Clamp01(Vector2.Dot(z.position - x.position, y.position - x.position) / (y.position - x.position).sqrMagnitude)) > 0.7f * z.size.x + 20)
				orderby x.GetElementType() != goal, Vector2.Distance(x.position, y.position)
				select new string[] { Driver.NameOf(x.gameObject), Driver.NameOf(y.gameObject) };
			string[] pair = draw() ? pairs.FirstOrDefault() : null;
			if (pair != null)
				Driver.Drag(pair);
			Driver.Wait(0.25f);
		}
	}

	[Fact]
	public void Job8_ADandelionTapAndALineGiveManaThatTheProfileKeeps()
	{
		IntoLevel(Utils.LEVEL.LEVEL_6);
		FreeElement dandelion = null;
		Play(() => (dandelion = OnScreen().Find(e => e.GetElementType() == Utils.FREE_ELEMENT_TYPE.DANDELION && e.position.y > 0)) != null, () => false, 0);
		Driver.Tap(Driver.NameOf(dandelion.gameObject));
		string label = EngineHost.Objects.First(o => o.name == "ManaPoint(Clone)").GetComponent<TextMesh>().text;
		Assert.Equal(3 * int.Parse(label.Substring(1)), PlayerStatInfo.Mana);
		Assert.True(PlayerStatInfo.Mana > 0);

		int mana = PlayerStatInfo.Mana;
		Play(() => PlayerStatInfo.Mana > mana, () => true, 0);
		Driver.Wait(2);
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Wake up");
		Driver.Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("Mana=" + PlayerStatInfo.Mana + "\n", File.ReadAllText(PlayerSave.FilePath));
	}

	[Fact]
	public void Job9_LevelCompleteSavesTheNextLevelRevealsTheNewElementAndGoesBackToTheLevelMenu()
	{
		IntoLevel(Utils.LEVEL.LEVEL_2);
		bool banner = false;
		Play(() => (banner |= Driver.Show().Contains("sprite FantasyComplited")) && In(Flow5NewElement.Instance), () => true, Utils.FREE_ELEMENT_TYPE.MASK);
		Assert.True(banner);
		Assert.Contains("CurrentLevel=LEVEL_3", File.ReadAllText(PlayerSave.FilePath));
		Assert.Contains("sprite NewUnlockElement image Elements/Firefly ", Driver.Show());

		Driver.Tap("NewUnlockElement");
		Driver.Wait(3);
		string text = Func.BreakText(LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_2).elementText, 13);
		Assert.Contains("text elementText \"" + text.Replace("\n", "\\n") + "\"", Driver.Show());
		// One tap leaves the info screen, also on its first showing.
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.True(In(Menu.Instance));
		Assert.Contains("sprite IntoDreamButton", Driver.Show());
	}

	[Fact]
	public void Job10_TheFullRedBarFailsTheLevelThenFallAsleepRetriesAndWakeUpLeaves()
	{
		IntoLevel(Utils.LEVEL.LEVEL_2);
		bool banner = false;
		Play(() => (banner |= Driver.Show().Contains("sprite FantasyFailed")) && In(FlowGameOver.Instance), () => false, 0);
		Assert.True(banner);
		Assert.True(GameManager.instance.actualDestroyCount >= Flow4Gameplay.Instance.destroyCount);
		Driver.Wait(1);
		Assert.Contains("sprite FallASleepButtonGameOver", Driver.Show());
		Driver.Tap("FallASleepButtonGameOver");
		Driver.Wait(3);
		Assert.True(In(Menu.Instance));

		Driver.Tap("IntoDreamButton");
		Driver.Wait(1);
		Assert.True(In(Flow1BackgroundEnter.Instance));
		for (int i = 0; i < 4; i++)
		{
			Driver.Click(320, 480);
			Driver.Wait(2);
		}
		Play(() => In(FlowGameOver.Instance), () => false, 0);
		Driver.Wait(1);
		Driver.Tap("WakeUpButtonGameOver");
		Driver.Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// The screen itself, after a Nap run (reached past the trial gate as the menu goes on after it: SwitchToLayer).
	[Fact]
	public void Job11_TheRestartScreenShowsTheScoreAndTheRecordItSavesAndEscapeExits()
	{
		StartTests.Boot();
		LayerManager.SwitchToLayer(LayerManager.TakeANapLayer);
		Driver.Wait(1);
		Driver.Tap("Game1");
		Driver.Wait(2);
		Driver.Press("Play");
		Driver.Wait(3);
		for (int i = 0; i < 3; i++)
		{
			Driver.Click(320, 480);
			Driver.Wait(2);
		}
		Play(() => In(FlowGameOverRestart.Instance), () => PlayerStatInfo.Score == 0, 0);
		Driver.Wait(2);
		int score = PlayerStatInfo.Score;
		string show = Driver.Show();
		Assert.Contains("gui Label \"Your nap is over!\"", show);
		Assert.Contains("gui Label \"Score: " + score + "\"", show);
		Assert.Contains("gui Label \"NEW RECORD!\"", show);
		Assert.Contains("gui Button \"Again\"", show);
		Assert.Contains("Score.MINIGAME_1=" + score + "\n", File.ReadAllText(PlayerSave.FilePath));
		Assert.Equal(score, GameCenter.Scores[PlayerStatInfo.LEADERBOARD_NAP].Last());

		Driver.Key("Escape");
		Driver.Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("text score1 \"" + score + "\"", Driver.Show());
	}
}
