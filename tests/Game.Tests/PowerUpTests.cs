using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 14, the power-ups in the HUD slots, driven as the start program drives them: its scenes, its Driver input.
public class PowerUpTests
{
	// A saved profile at level 19 (its four slots open) that has bought these power-ups; then Fall Asleep and play.
	static void IntoPlay(params Utils.POWER_UP_ELEMENT_TYPE[] bought)
	{
		StartTests.Boot();
		PlayerStatInfo.CurrentLevel = Utils.LEVEL.LEVEL_19;
		PlayerStatInfo.DisActiveSlot = 0;
		PlayerStatInfo.IsManaTutorialEnded = PlayerStatInfo.IsPauseTutorialEnded = true;
		PlayerStatInfo.IsShoopTutorialEnter = false;
		foreach (PowerUp p in PlayerStatInfo.PowerUpInf.powersUp)
			if (Array.IndexOf(bought, p.type) >= 0)
			{
				p.isUnlock = true;
				p.level = Utils.POWER_UP_LEVEL.NORMAL;
			}
		PlayerStatInfo.SaveStatInfo();
		Play.Restart();
		Driver.Wait(1);
		Driver.Tap("FallAsleepButton");
		Driver.Wait(3);
		Play.Answer();
		Play.IntoDream(3);
	}

	// The falling elements as show lists them (names and places).
	static string Elements()
	{
		return string.Join("\n", Array.FindAll(Driver.Show().Split('\n'), l => l.StartsWith("sprite ") && l.Contains("(Clone)")));
	}

	// The height show gives the cooldown mask over this power-up's slot, 0 when none is drawn.
	static int Mask(string powerUp)
	{
		string show = Driver.Show();
		string x = Regex.Match(show, "sprite " + powerUp + " image \\S+ at (\\d+),").Groups[1].Value;
		Match mask = Regex.Match(show, "image CooldownMask at " + x + ",\\d+ size \\d+x(\\d+)");
		return mask.Success ? int.Parse(mask.Groups[1].Value) : 0;
	}

	[Fact]
	public void Job14_APowerUpTappedInItsSlotTakesEffectThenCoolsDownAndRefusesASecondWhileItRuns()
	{
		IntoPlay(Utils.POWER_UP_ELEMENT_TYPE.SLOW_MOTION, Utils.POWER_UP_ELEMENT_TYPE.ANIHILATION);
		List<FreeElement> ordinary = GameManager.GetListElement().FindAll(e => e.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE);
		Assert.NotEmpty(ordinary);
		Assert.Equal(0, Mask("AnihilationPoweerUpElement"));
		Driver.Tap("AnihilationPoweerUpElement");
		// One at a time: Slow Motion is refused while Annihilation runs, and taken once it has ended.
		Driver.Tap("SlowMotionPowerUpElement");
		Assert.Equal(90, Mask("AnihilationPoweerUpElement"));
		Assert.Equal(0, Mask("SlowMotionPowerUpElement"));
		// Annihilation's particles take every element but the nightmares off the field.
		for (int i = 0; i < 50; i++)
		{
			Driver.Wait(0.1f);
			ordinary.RemoveAll(e => !GameManager.GetListElement().Contains(e));
		}
		Assert.Empty(ordinary);

		int mask = Mask("AnihilationPoweerUpElement");
		Assert.True(mask > 0 && mask < 90);
		Driver.Tap("SlowMotionPowerUpElement");
		Driver.Wait(0.5f);
		Assert.Equal(90, Mask("SlowMotionPowerUpElement"));
		Assert.True(Time.timeScale < 1);
	}

	[Fact]
	public void Job14_BoostSpeedsTimeUpWithBlurWhileHeldAndEasesBackOnRelease()
	{
		IntoPlay();
		Driver.Tap("BoostPowerUpElement");
		Assert.True(Time.timeScale > 1);
		Assert.True(GameManager.instance.mblure.enabled);
		Driver.Wait(1);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameManager.instance.mblure.enabled);
	}

	// The shield is taken off when its power-up is cut short by a restart.
	[Fact]
	public void Job14_NightmareProtectorCutShortByARestartTakesItsShieldOff()
	{
		IntoPlay(Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_PROTECTOR);
		Driver.Tap("NightmareProtectorPowerUp");
		Assert.True(Flow4Gameplay.Instance.IsNightmareProtector);
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Restart");
		Driver.Wait(3);
		Assert.False(Flow4Gameplay.Instance.IsNightmareProtector);
	}

	// Issue 5 #2: leaving a level during Stop Time leaves the next play with its elements.
	[Fact]
	public void StopTimeCutShortByARestartLetsTheNextPlaySpawnElements()
	{
		IntoPlay(Utils.POWER_UP_ELEMENT_TYPE.STOP_TIME);
		Driver.Tap("StopTimePowerUpElement");
		Driver.Wait(2);
		Driver.Tap("PauseButton");
		Driver.Wait(1);
		Driver.Press("Restart");
		Driver.Wait(3);
		Play.Answer();
		Play.IntoDream(3);
		Driver.Wait(2);
		Assert.Contains("(Clone)", Elements());
	}
}
