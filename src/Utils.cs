/*
 * Holds the game's shared enums plus static helpers that unlock features, reset progress, pick
 * random element types and scale sizes to the screen. The unlock helpers set flags on
 * PlayerStatInfo and drive other managers through their static members. Several of them save at
 * once with SaveStatInfo, while the shop, mana and power-up unlocks do not save here. Random picks
 * build a default exclusion list on first use and filter every enum value against it and an
 * optional caller list. Screen scaling is relative to a 640 by 960 reference layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Utils
{
	/// <summary>
	/// Bit values skip 1 &lt;&lt; 1, so CLOCK is 1 and BUTTERFLY is 4. Each value is a single bit,
	/// apart from EMPTY.
	/// </summary>
	public enum FREE_ELEMENT_TYPE
	{
		EMPTY			= 0,
		CLOCK			= 1,
		BUTTERFLY 		= 1 << 2,
		NIGHTMARE		= 1 << 3,
		MASK			= 1 << 4,
		CUBE			= 1 << 5, 
		CAT				= 1 << 6, 
		BRAIN			= 1 << 7,
		TRAIN			= 1 << 8, 
		EYE				= 1 << 9, 
		CLOWN			= 1 << 10, 
		CAR				= 1 << 11, 
		FIREFLY			= 1 << 12, 
		TOMBSTONE		= 1 << 13, 
		SKULL			= 1 << 14,		
		DANDELION		= 1 << 15,
		RANDOM			= 1 << 16,
		OUT_OF_RANGE	= 1 << 17,
		END				= OUT_OF_RANGE
	}
	
	/// <summary>
	/// Each member apart from EMPTY is one bit, from BOOST at 1 up to OUT_OF_RANGE at 2048. NONE
	/// has the same value as EMPTY, so the two compare equal.
	/// </summary>
	public enum POWER_UP_ELEMENT_TYPE
	{
		EMPTY					= 0,
		BOOST					= 1,
		BACK_TIME				= 1 << 1,
		DESTROY_ELE 			= 1 << 2,
		NIGHTMARE_DESTROY 		= 1 << 3,
		STOP_TIME				= 1 << 4,		
		SLOW_MOTION				= 1 << 5,
		NIGHTMARE_PROTECTOR		= 1 << 6,
		MANA_MULTI				= 1 << 7,
		DANDYLION_MULTI			= 1 << 8,
		STRONG_DREAM			= 1 << 9,
		ANIHILATION				= 1 << 10,
		OUT_OF_RANGE			= 1 << 11,
		NONE					= EMPTY
	}
	
	public enum POWER_UP_LEVEL
	{
		NONE 			= 0,
		NORMAL			= 1,
		UPGRADE 		= 1 << 1,
		SECOND_UPGRADE 	= 1 << 2
	}
	
	
	public enum LINE_TYPE
	{
		SOUL_LINE,
		GOLD_LINE,
		PURPURE_LINE,
		SOUL_LINE_2
	}
	
	
	/// <summary>
	/// Story levels count up from LEVEL_1 at 0, so END_LEVEL is 25 and UNKNOW is 26. Minigames
	/// restart at 101, challenges run from 201 to 255, and ENDLESS is 301.
	/// </summary>
	public enum LEVEL
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4,
		LEVEL_5,
		LEVEL_6,
		LEVEL_7,
		LEVEL_8,
		LEVEL_9,
		LEVEL_10,
		LEVEL_11,
		LEVEL_12,
		LEVEL_13,
		LEVEL_14,
		LEVEL_15,
		LEVEL_16,
		LEVEL_17,
		LEVEL_18,
		LEVEL_19,
		LEVEL_20,
		LEVEL_21,
		LEVEL_22,
		LEVEL_23,
		LEVEL_24,
		LEVEL_25,
		END_LEVEL,
		UNKNOW,
		//MINIGAME
		MINIGAME_1 = 101,
		MINIGAME_2,
		//CHALLENGES
		CHALLENGE_1 = 201,
		CHALLENGE_2,
		CHALLENGE_3,
		CHALLENGE_4,
		CHALLENGE_5,
		CHALLENGE_6,
		CHALLENGE_7,
		CHALLENGE_8,
		CHALLENGE_9,
		CHALLENGE_10,
		CHALLENGE_11,
		CHALLENGE_12,
		CHALLENGE_13,
		CHALLENGE_14,
		CHALLENGE_15,
		CHALLENGE_16,
		CHALLENGE_17,
		CHALLENGE_18,
		CHALLENGE_19,
		CHALLENGE_20,
		CHALLENGE_21,
		CHALLENGE_22,
		CHALLENGE_23,
		CHALLENGE_24,
		CHALLENGE_25,
		CHALLENGE_26,
		CHALLENGE_27,
		CHALLENGE_28,
		CHALLENGE_29,
		CHALLENGE_30,
		CHALLENGE_31,
		CHALLENGE_32,
		CHALLENGE_33,
		CHALLENGE_34,
		CHALLENGE_35,
		CHALLENGE_36,
		CHALLENGE_37,
		CHALLENGE_38,
		CHALLENGE_39,
		CHALLENGE_40,
		CHALLENGE_41,
		CHALLENGE_42,
		CHALLENGE_43,
		CHALLENGE_44,
		CHALLENGE_45,
		CHALLENGE_46,
		CHALLENGE_47,
		CHALLENGE_48,
		CHALLENGE_49,
		CHALLENGE_50,
		CHALLENGE_51,
		CHALLENGE_52,
		CHALLENGE_53,
		CHALLENGE_54,
		CHALLENGE_55,
		//ENDLESS
		ENDLESS = 301
	}
	
	
	
	/// <summary>
	/// Set true only by InitExcluded, so the exclusion list is built once, on the first random
	/// pick.
	/// </summary>
	private static bool initialized = false;
	
	/// <summary>
	/// Filled lazily on the first random pick. Values in this list are never chosen.
	/// </summary>
	public static List<FREE_ELEMENT_TYPE> elementsToExclude;
	
	
	public static void SetBoostPowerUP()
	{
		List<PowerUpSlot> slots = GUIManager.PowerUpSlots;
		// Only the slot with Index 0 gets the BOOST power-up. The loop stops at the first match,
		// and the element and the slot are linked both ways.
		foreach(PowerUpSlot pUpSlot in slots)
		{
			if(pUpSlot.Index == 0)
			{
				pUpSlot.PUpElement = PowerUpPrefabFactory.CreatePowerUp(POWER_UP_ELEMENT_TYPE.BOOST);
				pUpSlot.PUpElement.position = pUpSlot.PositionVec2;
				pUpSlot.PUpElement.slot = pUpSlot;
				pUpSlot.IsEmptySlot = false;
				break;
			}	
		}
		
		// Slot info is saved even when no slot has Index 0.
		GUIManager.SaveSlotInfo();
	}
	
	public static void UnlockShoop()
	{
		PlayerStatInfo.IsShoopUnlock = true;
		
		MenuManager.ShowHUD();
		
		
		//new shoop
		OTFilledSprite continueExitSprite = GameObject.Find("ContinueExit-Layer").GetComponent<OTFilledSprite>();
		// The sprite stops scrolling, stretches to the full screen and starts hidden. Only its
		// image depends on the shop tutorial flag.
		continueExitSprite.scrollSpeed = new Vector2(0f, 0f);
		continueExitSprite.size = new Vector2((float)Screen.width, (float)Screen.height);
		continueExitSprite.renderer.enabled = false;
		
		if(PlayerStatInfo.IsShoopTutorialEnter)
		{
			continueExitSprite.image = AssetsManager.ShoopUnlockTutorialLayer();
			// In the tutorial branch both menu buttons stop taking input, and nothing in this
			// method turns it back on.
			MenuManager.IntoDreamButton.registerInput = false;
			MenuManager.WakeUpButton.registerInput = false;
		}
		else
		{
			continueExitSprite.image = AssetsManager.GetNewConLayer();
		}
		
		GameManager.SetBackground(AssetsManager.BackgroundShoopOn);
	}
	
	public static void ManaUnlock()
	{
		PlayerStatInfo.IsManaUnlock = true;
		// The flag is set but not saved here, unlike the unlock methods below.
		LineManager.UnlockManaOnLine(true);
	}
	
	public static void TakeANapUnlock()
	{
		PlayerStatInfo.IsTakeANapUnlock = true;
		PlayerStatInfo.SaveStatInfo();
	}
	
	public static void CharmUnlock()
	{
		PlayerStatInfo.IsUpgradeCharm = true;
		PlayerStatInfo.SaveStatInfo();
	}
	
	public static void EnchantUnlock()
	{
		PlayerStatInfo.IsUpgrateEnchant = true;
		PlayerStatInfo.SaveStatInfo();
	}
	
	public static void ChalengeUnlock()
	{
		PlayerStatInfo.IsChallengesUnlock = true;
		PlayerStatInfo.SaveStatInfo();
	}
	
	public static void EndlesUnlock()
	{
		PlayerStatInfo.IsEndlessUnlock = true;
		PlayerStatInfo.SaveStatInfo();
	}
	
	public static void SlotUnlock(int slotCount)
	{
		// The GUI value is refreshed from the stored stats first, so the comparison uses the
		// stored count. With 3 stored and slotCount 2, both become 2 and are saved.
		GUIManager.DisActiveSlot = PlayerStatInfo.DisActiveSlot;
		
		// The stored value can only be lowered here. A slotCount equal to or above the current
		// value changes nothing.
		if(slotCount < GUIManager.DisActiveSlot)
		{
			GUIManager.DisActiveSlot = slotCount;
			
			PlayerStatInfo.DisActiveSlot = slotCount;
			
			PlayerStatInfo.SaveStatInfo();
		}
	}
	
	public static void PowerUpUnlock(POWER_UP_ELEMENT_TYPE type)
	{
		
		PowerUp[] powerUp = PlayerStatInfo.PowerUpInf.powersUp;
		
		// Marks every entry of the matching type. Unlike the other unlocks, nothing is saved here.
		for(int i=0; i<powerUp.Length; i++)
		{
			if(type == powerUp[i].type)
			{
				powerUp[i].isUnlock = true;
			}
		}
		
		PlayerStatInfo.PowerUpInf.powersUp = powerUp;
		
	}
	
	/// <summary>
	/// Resets the GUI, levels, lines, game data and then player stats, in that order.
	/// </summary>
	public static void ResetGame()
	{
		GUIManager.ResetGUI();
		LevelManager.ResetLevels();
		LineManager.Restart();
		GameManager.SClearData();
		PlayerStatInfo.Reset();
	}
	
	public static FREE_ELEMENT_TYPE RandomElementType(List<FREE_ELEMENT_TYPE> excluded)
	{
		if(!initialized)
		{
			InitExcluded();
		}
		// END has the same value as OUT_OF_RANGE, so excluding OUT_OF_RANGE keeps both out. With
		// only the default exclusions, twelve types remain: CLOCK, then MASK through SKULL.
		FREE_ELEMENT_TYPE[] values = (FREE_ELEMENT_TYPE[])Enum.GetValues(typeof(FREE_ELEMENT_TYPE));
		List<FREE_ELEMENT_TYPE> tmp = new List<FREE_ELEMENT_TYPE>();
		for(int i = 0;i<values.Length;i++)
		{
			if(!elementsToExclude.Contains(values[i]))
			{
				if(excluded == null || !excluded.Contains(values[i]))
				{
					tmp.Add(values[i]);	
				}
			}
		}
		// If every value is excluded, tmp is empty and indexing it throws.
		return tmp[UnityEngine.Random.Range(0,tmp.Count)];
	}
	
	public static FREE_ELEMENT_TYPE RandomElementType()
	{
		// A null list means only the default exclusions apply.
		return RandomElementType(null);
	}
	
	private static  void InitExcluded()
	{
		elementsToExclude = new List<FREE_ELEMENT_TYPE>();
		elementsToExclude.Add(FREE_ELEMENT_TYPE.EMPTY);
		elementsToExclude.Add(FREE_ELEMENT_TYPE.RANDOM);
		elementsToExclude.Add(FREE_ELEMENT_TYPE.DANDELION);
		elementsToExclude.Add(FREE_ELEMENT_TYPE.NIGHTMARE);
		elementsToExclude.Add(FREE_ELEMENT_TYPE.BUTTERFLY);
		elementsToExclude.Add(FREE_ELEMENT_TYPE.OUT_OF_RANGE);
		initialized = true;
	}
	
	/// <summary>
	/// This is the reference layout, 640 wide by 960 high. ResizeElementToAspect and the line sizes
	/// below scale against these values.
	/// </summary>
	public static float DestinityHeight = 960.0f;
	public static float DestinityWidth = 640.0f;
	
	/// <summary>
	/// Rescales a width from the 640x960 layout to the current aspect. For example, 1 on a 640x1136
	/// screen gives 1*640*(1136/960)/640 ≈ 1.18.
	/// </summary>
	public static float ResizeElementToAspect (float with)
	{
		return with * DestinityWidth * ((float)Screen.height/DestinityHeight) / Screen.width;
	}
	
	
	/// <summary>
	/// Colours use 0-1 channels. The two three-argument colours get full alpha, and the used colour
	/// is darker than the active one.
	/// </summary>
	public static Color DestroyColor = new Color(0.9f,0.13f,0.13f,1);
	public static Color PowerUpUsedColor = new Color(0.25f,0.25f,0.25f);
	public static Color PowerUpActoveColor = new Color(0.5f,0.5f,0.5f);
	
	
	/// <summary>
	/// Static fields read Screen.height once, when the class is first used. At 960 px high they
	/// give 30 and 45.
	/// </summary>
	public static float StartWithLine = 30f*((float)Screen.height/DestinityHeight);
	/// <summary>
	/// Scaled the same way as StartWithLine, so a later change to DestinityHeight updates neither
	/// value.
	/// </summary>
	public static float EndtWithLine = 45f*((float)Screen.height/DestinityHeight);
	
	
	/// <summary>
	/// These sizes are fixed values and are not scaled by the screen height like the two above.
	/// </summary>
	public static Vector2 destroyLineSize = new Vector2(100.0f 	,140.0f);
	public static  Vector2 mainMenuSparkleParticle = new Vector2(9.0f,24.0f);
	public static  float goodDestroyParticleSize = 120f;
	public static  float badDestroyParticleSize = 120f;
}
