using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 5, 12 and 13 in the Dreams scene (level menu, pause menu, tutorials), driven as the start program drives them.
// Levels are set up as the saved level (as LevelManager.SetTmpLevel does); the trial flag stays on.
public class LevelMenuTests
{
	// The level menu of this saved level.
	static string MenuAt(Utils.LEVEL level)
	{
		LevelManager.actualLevel = level;
		LoadingManager.LoadScene("Dreams");
		Driver.Wait(3);
		return Driver.Show();
	}

	[Fact]
	public void Job5_LevelMenuAppliesTheUnlocksAndPromptsOfItsLevelThenGoesIntoTheDreamOrWakesUp()
	{
		StartTests.Boot();
		// A fresh program run: no milestone prompt shown yet by the level menu state (a static that outlives StartGame.Setup).
		typeof(Menu).GetField("_isShowed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Menu.Instance, new bool[8]);
		LevelManager.actualLevel = Utils.LEVEL.LEVEL_2;
		Driver.Tap("FallAsleepButton");
		Driver.Wait(4);
		Assert.True(Play.In(Menu.Instance) && PlayerStatInfo.IsManaUnlock);
		Assert.DoesNotContain("ShoopButton", Driver.Show());
		Driver.Tap("WakeUpButton");
		Driver.Wait(3);
		Assert.Contains("text LevelText \"[LEVEL 2]\"", Driver.Show());
		Driver.Tap("FallAsleepButton");
		Driver.Wait(4);
		Driver.Tap("IntoDreamButton");
		Driver.Wait(0.2f);
		Assert.True(Play.In(Flow1BackgroundEnter.Instance));
		// The intro blur eases out over the frames from its 0.8 (issue 5 #6).
		Assert.InRange(GameManager.instance.mblure.blurAmount, 0.5f, 0.7f);

		string show = MenuAt(Utils.LEVEL.LEVEL_19);
		Assert.Contains("sprite ShoopButton", show);
		Assert.Contains("sprite NewSpellInfo", show);
		Assert.Contains("dialog \"Rate!\"", show);
		Driver.Answer("no");
		string profile = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerStat.txt"));
		foreach (string kept in new string[] { "IsTakeANapUnlock=True", "IsUpgradeCharm=True", "IsChallengesUnlock=True", "IsUpgrateEnchant=True", "IsEndlessUnlock=False", "DisActiveSlot=0", "PowerUp.NIGHTMARE_PROTECTOR=NONE,True" })
			Assert.Contains(kept, profile);
		show = MenuAt(Utils.LEVEL.LEVEL_24);
		Assert.True(PlayerStatInfo.IsEndlessUnlock);
		Assert.DoesNotContain("NewSpellInfo", show);
		Driver.Answer("no");
		// Back at level 15 with its rating prompt already shown: the donate prompt instead.
		Assert.Contains("dialog \"Donate\"", MenuAt(Utils.LEVEL.LEVEL_15));
	}

	[Fact]
	public void Job12_PauseMenuTurnsMusicAndSoundOffResumesRestartsAndWakesUp()
	{
		StartTests.Boot();
		MenuAt(Utils.LEVEL.LEVEL_2);
		Play.IntoDream();
		Driver.Wait(1);
		Driver.Click(320, 480);
		Driver.Wait(1);
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Music On");
		Driver.Wait(1);
		Driver.Press("Sound On");
		Driver.Wait(1);
		Assert.Contains("gui Button \"Music Off\"", Driver.Show());
		Assert.False(AudioManager.Instance.backgroundSource.isPlaying);
		Driver.Press("Resume");
		Driver.Wait(1);
		Assert.False(Flow4Gameplay.Instance.IsPause);
		Assert.DoesNotContain("gui Button", Driver.Show());
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Restart");
		Driver.Wait(1);
		Assert.True(Play.In(Menu.Instance));
		Play.IntoDream();
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Wake up");
		Driver.Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		string profile = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerStat.txt"));
		Assert.Contains("IsMusicOn=False", profile);
		Assert.Contains("IsSoundOn=False", profile);
	}

	[Fact]
	public void Job13_TutorialsStartFromTheirLevelsCountersOnceAndThePauseTutorialIsRemembered()
	{
		StartTests.Boot();
		MenuAt(Utils.LEVEL.LEVEL_2);
		Play.IntoDream();
		Assert.Contains("sprite PauseTutorial", Driver.Show());
		Driver.Wait(1);
		Driver.Click(320, 480);
		Driver.Wait(1);
		Assert.DoesNotContain("PauseTutorial", Driver.Show());
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Wake up");
		Driver.Wait(3);
		Assert.Contains("IsPauseTutorialEnded=True", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerStat.txt")));
		MenuAt(Utils.LEVEL.LEVEL_2);
		Play.IntoDream();
		Assert.DoesNotContain("PauseTutorial", Driver.Show());

		// Level 6 (the shop's first-visit tutorial seen, as saved): the dandelion demo on the 5th element.
		PlayerStatInfo.IsShoopTutorialEnter = false;
		MenuAt(Utils.LEVEL.LEVEL_6);
		Play.IntoDream();
		Play.Until(() => Flow4Gameplay.Instance.IsTutorial, 10, 0.1f);
		Assert.Contains("text TutorialText \"You don't have to connect\\ndandelions.", Driver.Show());
		Driver.Wait(5);
		Driver.Click(320, 480);
		Driver.Wait(8);
		Assert.False(Flow4Gameplay.Instance.IsTutorial);

		// Level 1 in a new Dreams scene: the first demo's finger path is moved onto the demo screen with the overlay.
		MenuAt(Utils.LEVEL.LEVEL_1);
		Play.Taps(4);
		Assert.True(Play.Until(() => Flow4Gameplay.Instance.IsTutorial, 60));
		Rect screen = Driver.Find("TutorialScreen").GetComponent<OTSprite>().rect;
		Assert.All(iTweenPath.GetPath("Tut1FingerParent"), node => Assert.True(screen.Contains(node), node.ToString()));
	}
}
