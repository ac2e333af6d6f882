using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 6 and 7 in the Dreams scene, driven as the start program drives them: its scenes, its Driver input.
public class DreamsTests
{
	// From a fresh boot to level 1's intro (LEVEL_1 opens on the background, with no level menu before it).
	static void IntoDreams()
	{
		StartTests.Boot();
		LoadingManager.LoadScene("Dreams");
		Driver.Wait(2);
	}

	// Through the intro, the text and the goal, then the first tutorial, to free play.
	static void IntoPlay()
	{
		IntoDreams();
		Play.Taps(4);
		Assert.True(Play.Until(() => Flow4Gameplay.Instance.IsTutorial, 60));
		Driver.Wait(4);
		Driver.Click(320, 480);
		Driver.Wait(0.5f);
	}

	[Fact]
	public void Job6_LevelIntroShowsBackgroundAndMusicThenTypesTheTextThenTheGoal()
	{
		IntoDreams();
		LevelInfo level = LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_1);
		Assert.True(Play.In(Flow1BackgroundEnter.Instance));
		string show = Driver.Show();
		Assert.Contains("sprite background image Background/Levels/" + level.levelBackground1 + " ", show);
		Assert.Contains("text helperText \"Tap to continue\"", show);
		Assert.Equal("Sound/" + level.musicName, AudioManager.Instance.backgroundSource.clip.name);
		Assert.True(AudioManager.Instance.backgroundSource.isPlaying);

		Driver.Click(320, 480);
		Driver.Wait(0.6f);
		Assert.True(Play.In(Flow2TextOld.Instance));
		string full = Func.BreakText(level.beginText, 25);
		string typed = Driver.Find("levelText").GetComponent<TextMesh>().text;
		Assert.True(typed.Length > 0 && typed.Length < full.Length && full.StartsWith(typed));
		Driver.Click(320, 480);
		Assert.Equal(full, Driver.Find("levelText").GetComponent<TextMesh>().text);

		Driver.Wait(1);
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.True(Play.In(Flow3Target.Instance));
		show = Driver.Show();
		Assert.Contains("text LevelName \"Fantasy 1\"", show);
		Assert.Contains("text goalText \"" + level.goalText.Split(' ')[0], show);
		Driver.Click(320, 480);
		Driver.Wait(0.5f);
		Assert.True(Play.In(Flow4Gameplay.Instance));
	}

	[Fact]
	public void Job7_LinesOfOneTypeFillTheGoalAndCompleteTheLevelWhileAnotherTypeBreaksTheLine()
	{
		IntoPlay();
		GameManager game = GameManager.instance;

		string[] mixed = null;
		Assert.True(Play.Until(() => (mixed = Play.Pair(Utils.FREE_ELEMENT_TYPE.CLOCK, false)) != null, 60));
		int moves = game.moveCount;
		Driver.Drag(mixed);
		Driver.Wait(0.5f);
		Assert.Equal(0, game.actualCount);
		Assert.Equal(moves + 1, game.moveCount);

		bool barMoved = false;
		// Clock lines fill the goal; lines of the other types keep them from falling out (each one lost counts).
		Play.Lines(() => game.actualCount >= Flow4Gameplay.Instance.countToEnd, 120, null, Utils.FREE_ELEMENT_TYPE.CLOCK, tutorial: 3.5f, drag: pair =>
		{
			int before = game.actualCount;
			bool clocks = Driver.Find(pair[0]).GetComponent<FreeElement>().GetElementType() == Utils.FREE_ELEMENT_TYPE.CLOCK;
			Driver.Drag(pair);
			Assert.True(game.actualCount == before || clocks && game.actualCount == before + 2);
			barMoved |= game.actualCount > before && GUIManager.IsBlueBarChange;
		});
		Assert.True(game.actualCount >= Flow4Gameplay.Instance.countToEnd);
		Assert.True(barMoved);
		Driver.Wait(4);
		if (Flow4Gameplay.Instance.IsTutorial)
			Driver.Click(320, 480);
		Driver.Wait(6);
		Assert.True(Play.In(Menu.Instance));
		Assert.Equal(Utils.LEVEL.LEVEL_2, LevelManager.actualLevel);

		IntoPlay();
		game = GameManager.instance;
		// A new game: an element held (the finger just below its centre) is hit by the nearest one falling onto it; both break, as one failed move.
		FreeElement held = null, falling = null;
		Assert.True(Play.Until(() => (held = Play.OnScreen().Find(a => a.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE
			&& a.GetElementType() != Utils.FREE_ELEMENT_TYPE.DANDELION && (falling = Play.OnScreen().FindAll(b => b.position.y > a.position.y
			&& Mathf.Abs(b.position.x - a.position.x) < 0.3f * a.size.x).OrderBy(b => b.position.y).FirstOrDefault()) != null
			&& falling.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)) != null, 30, 0.1f));
		moves = game.moveCount;
		Vector2 at = Camera.main.WorldToScreenPoint(held.transform.position);
		for (int i = 0; i < 4; i++)
			Driver.Pointer(at - new Vector2(0, 10 * i), true, 1);
		Assert.True(Play.Until(() => falling.isDestroy, 15, 0.02f));
		Driver.Pointer(at, false, 1);
		Assert.True(held.isDestroy);
		Assert.Equal(moves + 1, game.moveCount);
	}
}
