using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's profile: mana, progress, unlocks, tutorials, settings, shop power-ups and the
/// records (gallery, best scores, challenges). SaveStatInfo writes it through PlayerSave, and it is
/// read back on first use, so the saved profile is in place before any scene reads it.
/// </summary>
public static class PlayerStatInfo
{
	public class GalleryInfoData
	{
		public const int IMAGE_COUNT = 27;
		
		/// <summary>
		/// The story level (one-based) whose dream shows each image; 26 is the end of the game. It
		/// follows Flow1BackgroundEnter.UnlockImage and FlowLastSceneGameplay.
		/// </summary>
		private static readonly int[] _imageLevel = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 19, 20, 21, 22, 24, 25, 26, 26, 26, 26, 26};
		
		public bool[] unlocked = new bool[IMAGE_COUNT];
		public string[] unlockText = new string[IMAGE_COUNT];
		
		public GalleryInfoData()
		{
			for(int i = 0; i < IMAGE_COUNT; i++)
			{
				unlockText[i] = _imageLevel[i] > 25 ? "Finish the game" : "Reach level " + _imageLevel[i];
			}
		}
		
		/// <summary>
		/// Unlocks every image of a level the player has already reached, so the images of the
		/// levels behind the player are there even if they were missed.
		/// </summary>
		public void Unlock()
		{
			for(int i = 0; i < IMAGE_COUNT; i++)
			{
				if(_imageLevel[i] <= (int)_currentLevel + 1)
				{
					unlocked[i] = true;
				}
			}
		}
	}
	
	public class ChallengeLevelInfoData
	{
		/// <summary>
		/// Indexed by challenge level - 201, one entry for each of CHALLENGE_1 to CHALLENGE_55.
		/// </summary>
		public bool[] completed = new bool[55];
	}
	
	public class PowerUpInfoData
	{
		public PowerUp[] powersUp;
	}
	
	// Leaderboards of the two take-a-nap games and the endless dream.
	public const string LEADERBOARD_NAP = "nap";
	public const string LEADERBOARD_SLUMBER = "slumber";
	public const string LEADERBOARD_ENDLESS = "endless";
	
	// Records: kept by Reset, so the game's end can unlock its images just before it resets the game.
	private static GalleryInfoData _galleryInfo = new GalleryInfoData();
	private static ChallengeLevelInfoData _challengeLevelInfo = new ChallengeLevelInfoData();
	private static Dictionary<Utils.LEVEL, int> _bestScores = new Dictionary<Utils.LEVEL, int>();
	
	private static PowerUpInfoData _powerUpInf = new PowerUpInfoData();
	private static Utils.LEVEL _currentLevel = Utils.LEVEL.LEVEL_1;
	
	private static int _score = 0;
	
	/// <summary>
	/// The score of the game being played, shown on the top bar (ManaPointTxt) as it changes; not
	/// saved.
	/// </summary>
	public static int Score
	{
		get { return _score; }
		set
		{
			_score = value;
			GameObject topBar = GameObject.Find("ManaPointTxt");
			if(topBar != null)
			{
				topBar.GetComponent<TextMesh>().text = _score.ToString();
			}
		}
	}
	
	/// <summary>
	/// The scene the donate shop returns to; not saved.
	/// </summary>
	public static string sceneBeforeDonateScene = string.Empty;
	
	static PlayerStatInfo()
	{
		PlayerSave.Load();
	}
	
	public static GalleryInfoData GalleryInfo { get { return _galleryInfo; } }
	public static ChallengeLevelInfoData ChallengeLevelInfo { get { return _challengeLevelInfo; } }
	public static PowerUpInfoData PowerUpInf { get { return _powerUpInf; } }
	
	/// <summary>
	/// This is the trial version of the game; there is nothing that turns it off.
	/// </summary>
	public static bool IsDemo { get { return true; } }
	
	// Saved values. PlayerSave saves every public static property that can be read and written, but Score.
	public static int Mana { get; set; }
	public static Utils.LEVEL CurrentLevel { get { return _currentLevel; } set { _currentLevel = value; } }
	public static int DisActiveSlot { get; set; }
	
	public static bool IsSoundOn { get; set; }
	public static bool IsMusicOn { get; set; }
	
	public static bool IsManaUnlock { get; set; }
	public static bool IsShoopUnlock { get; set; }
	public static bool IsTakeANapUnlock { get; set; }
	public static bool IsEndlessUnlock { get; set; }
	public static bool IsChallengesUnlock { get; set; }
	
	public static bool IsManaTutorialEnded { get; set; }
	public static bool IsPauseTutorialEnded { get; set; }
	
	public static bool IsShoopTutorialEnter { get; set; }
	public static bool IsShoopTutorialActive1 { get; set; }
	public static bool IsShoopTutorialActive2 { get; set; }
	public static bool IsShoopTutorialActive3 { get; set; }
	public static bool IsShoopTutorialActive4 { get; set; }
	public static bool IsShoopTutorialActive5 { get; set; }
	public static bool IsShoopTutorialActive6 { get; set; }
	
	public static bool IsUpgradeCharm { get; set; }
	public static bool IsUpgrateEnchant { get; set; }
	
	public static void AddManaPoint(int mana)
	{
		Mana += mana;
	}
	
	/// <summary>
	/// The best score of a level, 0 before it is first played.
	/// </summary>
	public static int GetScore(Utils.LEVEL level)
	{
		if(_bestScores.ContainsKey(level))
		{
			return _bestScores[level];
		}
		return 0;
	}
	
	public static void SetScore(Utils.LEVEL level, int score)
	{
		_bestScores[level] = score;
	}
	
	public static Dictionary<Utils.LEVEL, int> BestScores { get { return _bestScores; } }
	
	public static void SetGameCenterNapScore(int score)
	{
		GameCenter.ReportScore(score, LEADERBOARD_NAP);
	}
	
	public static void SetGameCenterSlumberScore(int score)
	{
		GameCenter.ReportScore(score, LEADERBOARD_SLUMBER);
	}
	
	public static void SetGameCenterEndlesScore(int score)
	{
		GameCenter.ReportScore(score, LEADERBOARD_ENDLESS);
	}
	
	public static void ShowLeaderboard()
	{
		GameCenter.ShowLeaderboard();
	}
	
	public static void UnlockImage(int index)
	{
		_galleryInfo.unlocked[index] = true;
	}
	
	public static void SaveStatInfo()
	{
		PlayerSave.Save();
	}
	
	/// <summary>
	/// A new game: no mana, level 1, everything locked, every tutorial to be shown again, no
	/// power-ups and three locked slots. Settings and records stay.
	/// </summary>
	public static void Reset()
	{
		Mana = 0;
		Score = 0;
		_currentLevel = Utils.LEVEL.LEVEL_1;
		DisActiveSlot = 3;
		
		IsManaUnlock = false;
		IsShoopUnlock = false;
		IsTakeANapUnlock = false;
		IsEndlessUnlock = false;
		IsChallengesUnlock = false;
		
		IsManaTutorialEnded = false;
		IsPauseTutorialEnded = false;
		
		IsShoopTutorialEnter = true;
		IsShoopTutorialActive1 = true;
		IsShoopTutorialActive2 = true;
		IsShoopTutorialActive3 = true;
		IsShoopTutorialActive4 = true;
		IsShoopTutorialActive5 = true;
		IsShoopTutorialActive6 = true;
		
		IsUpgradeCharm = false;
		IsUpgrateEnchant = false;
		
		// One locked power-up of each type, at no level.
		List<PowerUp> powersUp = new List<PowerUp>();
		for(int type = (int)Utils.POWER_UP_ELEMENT_TYPE.BOOST; type < (int)Utils.POWER_UP_ELEMENT_TYPE.OUT_OF_RANGE; type = type << 1)
		{
			PowerUp powerUp = new PowerUp();
			powerUp.type = (Utils.POWER_UP_ELEMENT_TYPE)type;
			powerUp.level = Utils.POWER_UP_LEVEL.NONE;
			powerUp.isUnlock = false;
			powersUp.Add(powerUp);
		}
		_powerUpInf.powersUp = powersUp.ToArray();
	}
}
