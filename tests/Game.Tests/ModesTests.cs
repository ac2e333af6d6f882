using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 16, 17 and 22: endless, Nap and Slumber, and the buy-full-version gate, driven as the start program drives them.
// The trial flag stays on, so a mode's play begins behind its gate the way the menu goes on after it: SwitchToLayer.
public class ModesTests
{
	// Past the goal window into play, then (when asked) lines through two elements of one type until the run has a
	// score, then on until the restart screen.
	static void PlayToTheEnd(bool score)
	{
		Play.Taps(3);
		Play.Lines(() => Play.In(FlowGameOverRestart.Instance), 120, () => score && PlayerStatInfo.Score == 0, clear: false, step: 1);
		Driver.Wait(2);
	}

	[Fact]
	public void Job16_EndlessIsGatedThenARunEndsOnTheRestartScreenAndTheShopLinkOpensTheShop()
	{
		List<string> log = StartTests.Boot();
		Driver.Tap("EndlessDreamButton");
		Driver.Wait(2);
		Assert.Contains("sprite FullVersionScreen image fvscreen1", Driver.Show());
		Assert.True(LayerManager.CurrentLayer == LayerManager.MainMenuLayer);
		Play.Taps(2, 1);
		Driver.Press("Yes");
		Driver.Wait(1);
		Assert.Contains(log, l => l.StartsWith("OpenURL http")); // the store page of the full version

		Play.Mode(LayerManager.EndlessLayer, "PlayEndless");
		Assert.Equal(Utils.LEVEL.ENDLESS, LevelManager.actualLevel);
		PlayToTheEnd(true);
		int score = PlayerStatInfo.GetScore(Utils.LEVEL.ENDLESS);
		Assert.True(score > 0);
		Assert.Contains("gui Label \"Score: " + score + "\"", Driver.Show());
		Driver.Press("Exit");
		Driver.Wait(3);
		Assert.True(LayerManager.CurrentLayer == LayerManager.EndlessLayer);
		Assert.Contains("text EndlessScore \"" + score + "\"", Driver.Show());

		Driver.Tap("ShopEndless");
		Driver.Wait(3);
		Assert.Equal("Shoop", Application.loadedLevelName);
	}

	// Again keeps the best score of the first run; after Exit a mode can be played again (a second Dreams load found the
	// HUD boost put away by the main menu's GUIManager).
	[Fact]
	public void Job17_SlumberKeepsItsBestScoreOverAnotherRunAndPlaysAgainAfterExit()
	{
		StartTests.Boot();
		LayerManager.SwitchToLayer(LayerManager.TakeANapLayer);
		Driver.Wait(1);
		Driver.Tap("Game2");
		Driver.Wait(2);
		Assert.Contains("gui Label \"SLUMBER\"", Driver.Show());
		Driver.Press("Play");
		Driver.Wait(3);
		Assert.Equal(Utils.LEVEL.MINIGAME_2, LevelManager.actualLevel);
		PlayToTheEnd(true);
		int best = PlayerStatInfo.Score;
		Assert.Contains("gui Label \"NEW RECORD!\"", Driver.Show());
		Assert.Contains("text ManaPointTxt \"" + best + "\"", Driver.Show()); // the top bar's score as the lines made it

		Driver.Press("Again");
		Driver.Wait(2);
		PlayToTheEnd(false);
		Assert.DoesNotContain("NEW RECORD!", Driver.Show());
		Driver.Press("Exit");
		Driver.Wait(3);
		Assert.Contains("text score2 \"" + best + "\"", Driver.Show());

		Driver.Tap("Game1");
		Driver.Wait(2);
		Driver.Press("Play");
		Driver.Wait(3);
		Assert.Equal("Dreams", Application.loadedLevelName);
	}

	// The gate of level 8 in Dreams, from a profile saved there: it takes the taps (Into the dream starts nothing), two
	// screens, the dialog, and No, which ends the run for good: the next Fall Asleep plays level 1's intro.
	[Fact]
	public void Job22_TheGateTakesTheTapsShowsTwoScreensThenNoEndsTheRunAndANewGameStarts()
	{
		StartTests.Boot();
		PlayerStatInfo.CurrentLevel = Utils.LEVEL.LEVEL_8;
		PlayerStatInfo.IsShoopTutorialEnter = false; // the shop visited: the level menu's buttons take taps after 1 s
		PlayerStatInfo.SaveStatInfo();
		Play.Restart();
		Driver.Wait(1);
		Driver.Tap("FallAsleepButton");
		Driver.Wait(4);
		Assert.Contains("sprite FullVersionScreen image fvscreen1", Driver.Show());
		Driver.Tap("IntoDreamButton");
		Driver.Wait(2);
		Assert.True(Play.In(Menu.Instance));
		Assert.Contains("sprite FullVersionScreen image fvscreen2", Driver.Show());
		Driver.Click(320, 100);
		Driver.Wait(1);
		Driver.Press("No");
		Driver.Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("text LevelText \"[START]\"", Driver.Show());
		Driver.Tap("FallAsleepButton");
		Driver.Wait(3);
		Assert.Contains("text helperText \"Tap to continue\"", Driver.Show());
		Assert.Equal(Utils.LEVEL.LEVEL_1, LevelManager.actualLevel);
	}
}
