using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 6 and 7 in the Dreams scene, driven as the start program drives them: its scenes, its Driver input.
public class DreamsTests
{
	static bool In(FSMState<GameManager> state)
	{
		return GameManager.GetCurrentState == state;
	}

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
		for (int i = 0; i < 4; i++)
		{
			Driver.Click(320, 480);
			Driver.Wait(2);
		}
		while (!Flow4Gameplay.Instance.IsTutorial)
			Driver.Wait(0.5f);
		Driver.Wait(4);
		Driver.Click(320, 480);
		Driver.Wait(0.5f);
	}

	// Whether a straight drag from x to y passes clear of every other element's touch circle (radius 0.7 of its size).
	static bool Clear(FreeElement x, FreeElement y, List<FreeElement> els)
	{
		foreach (FreeElement z in els)
		{
			Vector2 d = y.position - x.position, p = z.position - x.position;
			float t = Mathf.Clamp01(Vector2.Dot(p, d) / d.sqrMagnitude);
			if (z != x && z != y && Vector2.Distance(z.position, x.position + d * t) < 0.7f * z.size.x + 20)
				return false;
		}
		return true;
	}

	// The names (as show gives them) of the two nearest on-screen elements with a clear way between them: of one type (any
	// when EMPTY), or of the given type and another.
	static string[] Pair(Utils.FREE_ELEMENT_TYPE type, bool sameType)
	{
		List<FreeElement> els = GameManager.GetListElement().FindAll(e => !e.isDestroy && Mathf.Abs(e.position.y) < 380);
		FreeElement a = null, b = null;
		foreach (FreeElement x in els)
			foreach (FreeElement y in els)
				if (x != y && (type == Utils.FREE_ELEMENT_TYPE.EMPTY || x.GetElementType() == type) && (y.GetElementType() == x.GetElementType()) == sameType
					&& Clear(x, y, els) && (a == null || Vector2.Distance(x.position, y.position) < Vector2.Distance(a.position, b.position)))
				{
					a = x;
					b = y;
				}
		return a == null ? null : new string[] { Driver.NameOf(a.gameObject), Driver.NameOf(b.gameObject) };
	}

	[Fact]
	public void Job6_LevelIntroShowsBackgroundAndMusicThenTypesTheTextThenTheGoal()
	{
		IntoDreams();
		LevelInfo level = LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_1);
		Assert.True(In(Flow1BackgroundEnter.Instance));
		string show = Driver.Show();
		Assert.Contains("sprite background image Background/Levels/" + level.levelBackground1 + " ", show);
		Assert.Contains("text helperText \"Tap to continue\"", show);
		Assert.Equal("Sound/" + level.musicName, AudioManager.Instance.backgroundSource.clip.name);
		Assert.True(AudioManager.Instance.backgroundSource.isPlaying);

		Driver.Click(320, 480);
		Driver.Wait(0.6f);
		Assert.True(In(Flow2TextOld.Instance));
		string full = Func.BreakText(level.beginText, 25);
		string typed = Driver.Find("levelText").GetComponent<TextMesh>().text;
		Assert.True(typed.Length > 0 && typed.Length < full.Length && full.StartsWith(typed));
		Driver.Click(320, 480);
		Assert.Equal(full, Driver.Find("levelText").GetComponent<TextMesh>().text);

		Driver.Wait(1);
		Driver.Click(320, 480);
		Driver.Wait(2);
		Assert.True(In(Flow3Target.Instance));
		show = Driver.Show();
		Assert.Contains("text LevelName \"Fantasy 1\"", show);
		Assert.Contains("text goalText \"" + level.goalText.Split(' ')[0], show);
		Driver.Click(320, 480);
		Driver.Wait(0.5f);
		Assert.True(In(Flow4Gameplay.Instance));
	}

	[Fact]
	public void Job7_LinesOfOneTypeFillTheGoalAndCompleteTheLevelWhileAnotherTypeBreaksTheLine()
	{
		IntoPlay();
		GameManager game = GameManager.instance;

		string[] mixed = Pair(Utils.FREE_ELEMENT_TYPE.CLOCK, false);
		while (mixed == null)
		{
			Driver.Wait(0.5f);
			mixed = Pair(Utils.FREE_ELEMENT_TYPE.CLOCK, false);
		}
		int moves = game.moveCount;
		Driver.Drag(mixed);
		Driver.Wait(0.5f);
		Assert.Equal(0, game.actualCount);
		Assert.Equal(moves + 1, game.moveCount);

		bool barMoved = false;
		// Clock lines fill the goal; lines of the other types keep them from falling out (each one lost counts).
		for (float t = 0; t < 120 && game.actualCount < Flow4Gameplay.Instance.countToEnd; t += 0.25f)
		{
			if (Flow4Gameplay.Instance.IsTutorial)
			{
				Driver.Wait(3.5f);
				Driver.Click(320, 480);
			}
			string[] pair = Pair(Utils.FREE_ELEMENT_TYPE.CLOCK, true) ?? Pair(Utils.FREE_ELEMENT_TYPE.EMPTY, true);
			if (pair != null)
			{
				int before = game.actualCount;
				bool clocks = Driver.Find(pair[0]).GetComponent<FreeElement>().GetElementType() == Utils.FREE_ELEMENT_TYPE.CLOCK;
				Driver.Drag(pair);
				Assert.True(game.actualCount == before || clocks && game.actualCount == before + 2);
				barMoved |= game.actualCount > before && GUIManager.IsBlueBarChange;
			}
			Driver.Wait(0.25f);
		}
		Assert.True(game.actualCount >= Flow4Gameplay.Instance.countToEnd);
		Assert.True(barMoved);
		Driver.Wait(4);
		if (Flow4Gameplay.Instance.IsTutorial)
			Driver.Click(320, 480);
		Driver.Wait(6);
		Assert.True(In(Menu.Instance));
		Assert.Equal(Utils.LEVEL.LEVEL_2, LevelManager.actualLevel);
	}
}
