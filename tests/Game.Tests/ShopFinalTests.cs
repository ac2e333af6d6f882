using System.IO;
using UnityEngine;
using Xunit;

// Jobs 15 and 20 (the final scene after level 25, the power-up shop) and issue 5 slip 7, driven as the start program drives
// them: its scenes, its Driver input.
public class ShopFinalTests
{
	// A profile saved at this level with this mana (the shop and its tutorial visited before or not), into the Dreams level menu (its prompts
	// answered).
	static void LevelMenu(Utils.LEVEL level, int mana, bool shopVisited)
	{
		StartTests.Boot();
		PlayerStatInfo.IsShoopTutorialEnter = PlayerStatInfo.IsShoopTutorialActive1 = PlayerStatInfo.IsShoopTutorialActive2
			= PlayerStatInfo.IsShoopTutorialActive3 = PlayerStatInfo.IsShoopTutorialActive4 = PlayerStatInfo.IsShoopTutorialActive5 = !shopVisited;
		LevelManager.actualLevel = level;
		PlayerStatInfo.Mana = mana;
		LoadingManager.LoadScene("Dreams");
		Driver.Wait(3);
		Play.Answer();
	}

	static void Shop(Utils.LEVEL level, int mana, bool visited = false)
	{
		LevelMenu(level, mana, visited);
		Driver.Tap("ShoopButton");
		Driver.Wait(4);
	}

	static string TapShow(string name)
	{
		Driver.Tap(name);
		Driver.Wait(1);
		return Driver.Show();
	}

	[Fact]
	public void Job15_AfterLevel25ADoorTheAlarmClockAndTwoTextsResetTheGameAndGoBackToTheMainMenu()
	{
		// The shop was visited at level 3 as the game asks, so the level menu lets the player into the dream.
		LevelMenu(Utils.LEVEL.LEVEL_25, 0, true);
		Play.IntoDream();
		// Level 25 played to its goal by lines, of its goal types first.
		Play.Lines(() => GameManager.instance.actualCount >= Flow4Gameplay.Instance.countToEnd, 300, null,
			LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_25).endLevelState.elementType);
		Driver.Wait(6);
		Assert.True(GameManager.GetCurrentState == FlowLastSceneGameplay.Instance);
		string show = Driver.Show();
		Assert.Contains("sprite BlueDor ", show);
		Assert.DoesNotContain("text text1", show);
		Assert.Contains("CurrentLevel=LEVEL_1", File.ReadAllText(PlayerSave.FilePath));
		Driver.Tap("BlueDor");
		Driver.Wait(0.5f);
		Assert.Contains("sprite LastSceneBackground image blueDor01 ", Driver.Show());
		Driver.Wait(4);
		Assert.Contains("sprite Clock ", Driver.Show());
		Driver.Wait(6);
		Assert.Contains("text EndGameInfoTxt \"You woke up.\"", Driver.Show());
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.Contains("text EndGameInfoTxt \"It was only a dream.\"", Driver.Show());
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("text LevelText \"[START]\"", Driver.Show());
		Assert.True(PlayerStatInfo.GalleryInfo.unlocked[26] && !PlayerStatInfo.IsShoopUnlock);
	}

	[Fact]
	public void Job20_FirstShopVisitTutorialPossessesASpellIntoTheSlotThenASlotIsBoughtAndTooDearIsGreyed()
	{
		Shop(Utils.LEVEL.LEVEL_3, 601);
		Assert.Contains("text TutorialTxt \"Tap a spell", Driver.Show());
		string show = TapShow("Arrow");
		Assert.Contains("text TutorialTxt \"Possess the spell", show);
		Assert.Contains("sprite PossesButton image possesActive ", show);
		Assert.Contains("sprite CharmButton image charmLock ", show);
		show = TapShow("Arrow");
		Assert.Contains("text TutorialTxt \"Go back to the\\nspells", show);
		Assert.Contains("sprite PossesButton image possesBuyed ", show);
		Assert.Equal(501, PlayerStatInfo.Mana);
		show = TapShow("Arrow");
		Assert.Contains("text TutorialTxt \"Go back to your\\ndream", show);
		Assert.Contains("sprite BackTimePowerUpElement image BackTimePowerUpElement at 180,900 ", show);
		// The tutorial's dark layer takes every tap but the arrow's, which goes back to the dream.
		TapShow("UnlockSlotItem");
		Assert.Equal(501, PlayerStatInfo.Mana);
		Driver.Tap("Arrow");
		Driver.Wait(3);
		Assert.Equal("Dreams", Application.loadedLevelName);

		Driver.Tap("ShoopButton");
		Driver.Wait(4);
		TapShow("UnlockSlotItem");
		Assert.Equal(1, PlayerStatInfo.Mana);
		Assert.Equal(2, GUIManager.DisActiveSlot);
		Assert.Contains("sprite PossesButton image possesInActive ", TapShow("SlowMotion"));
		TapShow("BuyExitButton");
		Driver.Key("Escape");
		Driver.Wait(2);
		Assert.Equal("Dreams", Application.loadedLevelName);
		string save = File.ReadAllText(PlayerSave.FilePath);
		Assert.Contains("PowerUp.BACK_TIME=NORMAL,True", save);
		Assert.Contains("DisActiveSlot=2", save);
		Assert.Contains("IsShoopTutorialActive4=False", save);
	}

	// Slip 7: after a purchase the next tier can be bought when the mana left equals its cost.
	[Fact]
	public void Slip7_AfterABuyTheNextTierIsBuyableWithManaEqualToItsCost()
	{
		Shop(Utils.LEVEL.LEVEL_14, 350, true);
		TapShow("BackTimeUpItem");
		Assert.Contains("sprite CharmButton image charmActive ", TapShow("PossesButton"));
		PlayerStatInfo.Mana += 500;
		Assert.Contains("sprite EnchantButton image enchantActive ", TapShow("CharmButton"));
		Assert.Equal(500, PlayerStatInfo.Mana);
	}
}
