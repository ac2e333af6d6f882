/*
 * Boot is the shared start for the game tests: it logs into a list, starts the game on a fresh
 * temporary save folder and answers the first-run dialogs. The tests here then check the main
 * menu, the gallery and its Escape, the intro leading into Dreams, the donate store with failing
 * and succeeding purchases, and the loading scene on the way to any scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 1, 2, 4, 21 and 28, driven as the start program drives them: its scenes, its Driver input.
public class StartTests
{
	// Boots into MainMenu with an empty save folder and closes the first-run welcome dialogs.
	public static List<string> Boot()
	{
		List<string> log = new List<string>();
		// Set before Setup so the scenes it loads are logged, and set again after it so the hook
		// is this list whatever Setup assigned.
		EngineHost.Log = log.Add;
		MainMenuManager.switchToLayer = string.Empty; // a new process starts without a sub-menu to reopen, whatever the last test left
		// A new Guid-named temporary folder per boot, so every test starts with no saved profile.
		StartGame.Setup(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		EngineHost.Log = log.Add;
		Driver.Wait(1);
		Play.Answer("ok");
		return log;
	}

	[Fact]
	public void Job1_BootShowsTheMainMenuAtStart()
	{
		Boot();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("text LevelText \"[START]\"", Driver.Show());
		Assert.True(LayerManager.CurrentLayer == LayerManager.MainMenuLayer);
	}

	[Fact]
	public void Job2_GalleryButtonOpensItsLayerAndEscapeGoesBack()
	{
		List<string> log = Boot();
		Driver.Tap("FacebookButton");
		Assert.Contains(log, l => l.StartsWith("OpenURL http://www.facebook.com/"));
		Driver.Tap("DreamGalleryButton");
		Driver.Wait(2);
		Assert.True(LayerManager.CurrentLayer == LayerManager.GalleryLayer);
		Assert.DoesNotContain("FallAsleepButton", Driver.Show());
		Driver.Key("Escape");
		Driver.Wait(2);
		Assert.True(LayerManager.CurrentLayer == LayerManager.MainMenuLayer);
		Assert.Contains("sprite FallAsleepButton", Driver.Show());
	}

	[Fact]
	public void Job4_FallAsleepPlaysTheIntroThenLoadsDreams()
	{
		List<string> log = Boot();
		Driver.Tap("FallAsleepButton");
		Driver.Wait(3);
		Assert.Contains("text helperText \"Tap to continue\"", Driver.Show());
		Driver.Click(320, 480);
		Driver.Wait(1);
		Assert.Equal("Dreams", Application.loadedLevelName);
		Assert.True(log.IndexOf("Scene Loading") < log.IndexOf("Scene Dreams"));
	}

	[Fact]
	public void Job21_DonateOpensTheStoreWhereABuyGivesNoPurchase()
	{
		Boot();
		Driver.Tap("DonateButton");
		Driver.Wait(2);
		Assert.Equal("ShopScene", Application.loadedLevelName);
		// One Buy button is expected for each store item.
		Assert.Equal(StoreAssets.GetAllItems().Length, GUI.LastFrame.FindAll(d => d.Text.StartsWith("Buy ")).Count);
		Driver.Press("Buy donate1");
		Assert.False(StoreAssets.IsItemOwned("donate1"));
		Driver.Press("Back");
		Driver.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Job21_APurchaseReportedByTheStoreIsKeptInStoreBinAfterARestart()
	{
		Boot();
		Driver.Tap("DonateButton");
		Driver.Wait(2);
		try
		{
			// The finally puts purchases back to failing, so a failed press cannot leave later
			// tests buying for real.
			SmartIAP.TestOnly_SetPurchasesSucceed(true);
			Driver.Press("Buy donate2");
		}
		finally
		{
			SmartIAP.TestOnly_SetPurchasesSucceed(false);
		}
		// The restart reads the copied folder, so ownership here can only come from the Store.bin
		// written by the purchase.
		Play.Restart();
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Store.bin")));
		Assert.True(StoreAssets.IsItemOwned("donate2"));
		Assert.False(StoreAssets.IsItemOwned("donate1"));
	}

	[Fact]
	public void Job28_LoadSceneGoesThroughTheLoadingScene()
	{
		List<string> log = Boot();
		LoadingManager.LoadScene("MainMenu");
		Driver.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Boot already loaded MainMenu, so LastIndexOf picks the load triggered here, which must
		// come after the Loading scene.
		Assert.True(log.IndexOf("Scene Loading") > 0 && log.IndexOf("Scene Loading") < log.LastIndexOf("Scene MainMenu"));
	}
}
