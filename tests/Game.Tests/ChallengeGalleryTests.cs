using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 18 and 19 (challenge mode, dream gallery), and the slip of issue 5 on nightmare goals in a challenge, driven as the start
// program drives them: its scenes, its Driver input.
public class ChallengeGalleryTests
{
	// The show lines of one kind of sprite, in creation order.
	static List<string> Lines(string prefix)
	{
		return new List<string>(Driver.Show().Split('\n')).FindAll(l => l.StartsWith("sprite " + prefix));
	}

	// Draws lines between the nearest two on-screen elements of one type (not nightmares) until the challenge ends.
	static void PlayOut()
	{
		Play.Lines(() => !Play.In(FlowChallenge.Instance), 120, clear: false);
		Driver.Wait(1);
	}

	[Fact]
	public void Job18_ChallengeGridScrollsOpensTheGoalPlaysAndShowsTheWinOrTheBuyScreen()
	{
		StartTests.Boot();
		LevelManager.actualLevel = Utils.LEVEL.LEVEL_10;
		Utils.ChalengeUnlock(); // as Menu.Enter does at level 10
		LoadingManager.LoadScene("MainMenu");
		Driver.Wait(1);
		Assert.DoesNotContain("sprite ChallengesButton ", Driver.Show()); // unlocked: the button is hidden under its wheels
		Driver.Tap("ChallengesButton");
		Driver.Wait(2);
		List<string> tiles = Lines("ChallengeButton(Clone)");
		Assert.Equal(12, tiles.Count);
		Assert.Equal(4, tiles.FindAll(l => l.Contains(" image availableChallengeTex")).Count);
		Assert.Contains("demoChallengeTex", tiles[0]);
		Assert.Contains("availableChallengeTexEven", tiles[5]);

		Driver.Drag("ChallengeDragger", tiles[9].Split(' ')[1]);
		Assert.Contains("sprite ChallengeDragger image ChallengeDragger at 320,580 ", Driver.Show());
		Driver.Wait(1);
		Assert.Contains("sprite ChallengeDragger image ChallengeDragger at 320,480 ", Driver.Show());
		// Also when the drag ends with a small move back up: pressed, moved 180 down and 10 up, released.
		foreach (float y in new float[] { 480, 420, 360, 300, 310 })
			Driver.Pointer(new Vector2(320, y), true, 1);
		Driver.Pointer(new Vector2(320, 310), false, 1);
		Assert.Contains("sprite ChallengeDragger image ChallengeDragger at 320,570 ", Driver.Show());
		Driver.Wait(1);
		Assert.Contains("sprite ChallengeDragger image ChallengeDragger at 320,480 ", Driver.Show());

		Driver.Tap(tiles[5].Split(' ')[1]);
		Driver.Wait(1);
		Assert.Contains("gui Label \"" + LevelManager.GetLevelInfo(Utils.LEVEL.CHALLENGE_6).goalText + "\"", Driver.Show());
		Driver.Press("Play");
		Driver.Wait(3);
		Driver.Click(320, 480);
		Driver.Wait(1);
		Assert.True(Play.In(FlowChallenge.Instance));
		PlayOut();
		Assert.Contains("gui Label \"Challenge completed!\"", Driver.Show());
		Assert.Contains("Challenges=000001000000", File.ReadAllText(PlayerSave.FilePath));

		Play.Answer();
		Driver.Press("Exit");
		Driver.Wait(4);
		tiles = Lines("ChallengeButton(Clone)");
		Assert.Contains("passedChallengeTex", tiles[5]);
		Driver.Tap(tiles[0].Split(' ')[1]);
		Driver.Wait(2);
		Assert.Contains("sprite FullVersionScreen image fvscreen1 ", Driver.Show());
	}

	[Fact]
	public void Slip3_NightmaresPassingInAChallengeFillItsNightmareGoal()
	{
		StartTests.Boot();
		LevelManager.SetTmpLevel(Utils.LEVEL.CHALLENGE_4); // as a challenge tile's Play does (a demo tile here)
		LoadingManager.LoadScene("Dreams");
		Driver.Wait(3);
		Driver.Click(320, 480);
		// The first nightmares fall through while no line is drawn: each counts toward the challenge's goal of 12.
		FieldInfo passed = typeof(FlowChallenge).GetField("_nightmareCCount", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(Play.Until(() => (int)passed.GetValue(FlowChallenge.Instance) > 0, 15));
		Assert.True(Play.In(FlowChallenge.Instance));
	}

	[Fact]
	public void Job19_GalleryShowsUnlockedImagesAndPlaceholdersAndSwipesThePicture()
	{
		StartTests.Boot();
		PlayerStatInfo.UnlockImage(0); // as Flow1BackgroundEnter does for the first levels
		PlayerStatInfo.UnlockImage(1);
		Driver.Tap("DreamGalleryButton");
		Driver.Wait(2);
		List<string> boxes = Lines("boxSprite");
		Assert.Contains("image Gallery/gallery_01 ", boxes[0]);
		Assert.Contains("image Gallery/gallery_02 ", boxes[1]);
		Assert.Contains("image noImageBig ", boxes[2]);

		Driver.Tap("GalleryBox(Clone)#1");
		Driver.Wait(2);
		Assert.Contains("sprite PictureLayer2 image Gallery/gallery_01 at 320,4", Driver.Show());
		Driver.Click(320, 480); // a tap on the picture shows the top bar; the box behind it does not hear it
		Driver.Wait(1);
		string show = Driver.Show();
		Assert.Contains("sprite top ", show);
		Assert.Contains("sprite PictureLayer2 image Gallery/gallery_01 at 320,4", show);
		Driver.Drag("GalleryBox(Clone)#3", "GalleryBox(Clone)#1");
		Driver.Wait(1);
		Assert.Contains("sprite PictureLayer2 image Gallery/gallery_02 at 320,4", Driver.Show());
		Driver.Drag("GalleryBox(Clone)#1", "GalleryBox(Clone)#3");
		Driver.Wait(1);
		Driver.Drag("GalleryBox(Clone)#1", "GalleryBox(Clone)#3");
		Driver.Wait(1);
		show = Driver.Show();
		Assert.Contains("sprite PictureLayer2 image noImageBig at 320,4", show);
		Assert.Contains("\"" + PlayerStatInfo.GalleryInfo.unlockText[26] + "\" at 320,4", show);

		Driver.Key("Escape");
		Driver.Wait(2);
		Assert.Contains("sprite top ", Driver.Show());
		Assert.DoesNotContain("PictureLayer2 image noImageBig at 320,4", Driver.Show());
	}
}
