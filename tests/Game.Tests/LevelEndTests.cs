using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8, 9, 10 and 11: mana, level complete, level failed and the restart screen, driven as the start program drives
// them. Levels are set up as the saved level (as LevelManager.SetTmpLevel does); the trial flag stays on.
public class LevelEndTests
{
	// From a fresh boot with this saved level through the level menu, the intro, the text and the goal.
	static void IntoLevel(Utils.LEVEL level)
	{
		StartTests.Boot();
		PlayerStatInfo.IsShoopTutorialEnter = false;
		LevelManager.actualLevel = level;
		Driver.Tap("FallAsleepButton");
		Driver.Wait(4);
		Play.Answer();
		Play.IntoDream();
	}

	[Fact]
	public void Job8_ADandelionTapAndALineGiveManaThatTheProfileKeeps()
	{
		IntoLevel(Utils.LEVEL.LEVEL_6);
		FreeElement dandelion = null;
		Play.Lines(() => (dandelion = Play.OnScreen().Find(e => e.GetElementType() == Utils.FREE_ELEMENT_TYPE.DANDELION && e.position.y > 0)) != null, 200, () => false);
		Driver.Tap(Driver.NameOf(dandelion.gameObject));
		string label = EngineHost.Objects.First(o => o.name == "ManaPoint(Clone)").GetComponent<TextMesh>().text;
		Assert.Equal(3 * int.Parse(label.Substring(1)), PlayerStatInfo.Mana);
		Assert.True(PlayerStatInfo.Mana > 0);

		int mana = PlayerStatInfo.Mana;
		Play.Lines(() => PlayerStatInfo.Mana > mana, 200);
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
		Play.Lines(() => (banner |= Driver.Show().Contains("sprite FantasyComplited")) && Play.In(Flow5NewElement.Instance), 200, null, Utils.FREE_ELEMENT_TYPE.MASK);
		Assert.True(banner);
		Assert.Contains("CurrentLevel=LEVEL_3", File.ReadAllText(PlayerSave.FilePath));
		Assert.Contains("sprite NewUnlockElement image Elements/Firefly ", Driver.Show());

		Driver.Tap("NewUnlockElement");
		Driver.Wait(3);
		string text = Func.BreakText(LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_2).elementText, 13);
		Assert.Contains("text elementText \"" + text.Replace("\n", "\\n") + "\"", Driver.Show());
		Assert.All(text.Split('\n'), line => Assert.True(line.Length <= 13 && !line.StartsWith(" "), line));
		// One tap leaves the info screen, also on its first showing.
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.True(Play.In(Menu.Instance));
		Assert.Contains("sprite IntoDreamButton", Driver.Show());
	}

	[Fact]
	public void Job10_TheFullRedBarFailsTheLevelThenFallAsleepRetriesAndWakeUpLeaves()
	{
		IntoLevel(Utils.LEVEL.LEVEL_2);
		bool banner = false;
		Play.Lines(() => (banner |= Driver.Show().Contains("sprite FantasyFailed")) && Play.In(FlowGameOver.Instance), 200, () => false);
		Assert.True(banner);
		Assert.True(GameManager.instance.actualDestroyCount >= Flow4Gameplay.Instance.destroyCount);
		Driver.Wait(1);
		Assert.Contains("sprite FallASleepButtonGameOver", Driver.Show());
		Driver.Tap("FallASleepButtonGameOver");
		Driver.Wait(3);
		Assert.True(Play.In(Menu.Instance));

		Driver.Tap("IntoDreamButton");
		Driver.Wait(1);
		Assert.True(Play.In(Flow1BackgroundEnter.Instance));
		Play.Taps(4);
		Play.Lines(() => Play.In(FlowGameOver.Instance), 200, () => false);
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
		Play.Mode(LayerManager.TakeANapLayer, "Game1");
		Play.Taps(3);
		Play.Lines(() => Play.In(FlowGameOverRestart.Instance), 200, () => PlayerStatInfo.Score == 0);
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
