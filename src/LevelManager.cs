/*
 * Holds level data in a singleton that survives scene loads, keyed by the level enum, and tracks
 * the current level. CreateLevel parses the "level" resource into LevelInfo entries. Each entry is
 * keyed by its levelId enum name, or by its index when levelId is empty, and CreateLevel then
 * builds the challenge buttons in the main menu. The static methods forward to the stored
 * instance. SetTmpLevel and RevertTmpLevel swap the current level out and back for one temporary
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	private static LevelManager instance = null;
	public Utils.LEVEL _actualLevel = Utils.LEVEL.UNKNOW;
	private Utils.LEVEL _tmpLevel = Utils.LEVEL.UNKNOW;
	private Dictionary<Utils.LEVEL, LevelInfo> Levellookup = new Dictionary<Utils.LEVEL, LevelInfo>();
   	
	public static string _xmlText;

	// INIT
	void Awake()
	{
		//Don't destroy this object when a new level is loaded
		if( instance != null && instance != this ) 
		{
			// A second copy destroys itself, so the first manager and its loaded levels stay in
			// use.
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		
		if( _actualLevel == Utils.LEVEL.UNKNOW )
		{
			_actualLevel = Utils.LEVEL.LEVEL_1;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start() 
	{
	}

	#region STATIC INTERFACE
	public static bool isValid { get { return true; } }
	/// <summary>
	/// The setter also copies the level to PlayerStatInfo.CurrentLevel.
	/// </summary>
	public static Utils.LEVEL actualLevel { get { return instance._actualLevel; } set { instance._actualLevel = value; PlayerStatInfo.CurrentLevel = value; } }

	/// <summary>
	/// These ranges depend on the enum order: minigames come before CHALLENGE_1, and challenges run
	/// up to ENDLESS.
	/// </summary>
	public static bool isMiniGame { get { return instance._actualLevel >= Utils.LEVEL.MINIGAME_1 && instance._actualLevel < Utils.LEVEL.CHALLENGE_1; } }
	public static bool isChallenge { get { return instance._actualLevel >= Utils.LEVEL.CHALLENGE_1 && instance._actualLevel < Utils.LEVEL.ENDLESS; } }
	public static bool isEndless { get { return instance._actualLevel == Utils.LEVEL.ENDLESS; } }


	#endregion
	public static void NextLevel() 
	{
		instance._NextLevel();
	}
	
	public static Utils.LEVEL GetPreviousLevel() 
	{
		return instance._GetPreviousLevel();
	}
	
	public static void SetTmpLevel(Utils.LEVEL lev)
	{
		// Only one level is saved, so a second call before RevertTmpLevel overwrites it with the
		// temporary level.
		instance._tmpLevel = instance._actualLevel;
		instance._actualLevel = lev;
	}
	public static void RevertTmpLevel()
	{
		// Does nothing to the current level when nothing was saved; either way the saved slot is
		// cleared.
		if( instance._tmpLevel != Utils.LEVEL.UNKNOW )
		{
			instance._actualLevel = instance._tmpLevel;
		}
		instance._tmpLevel = Utils.LEVEL.UNKNOW;
	}

	public static LevelInfo GetLevelInfo(Utils.LEVEL levelName) 
	{
		return instance._GetLevelInfo(levelName);
	}

	public static bool HasLevel(Utils.LEVEL levelName) 
	{
		return instance._HasLevel(levelName);
	}

	public static void AddLevelInfo(Utils.LEVEL levelName, LevelInfo lInfo) 
	{
		instance._AddLevelInfo(levelName, lInfo);
	}

	public static void SetLevelInfo(Utils.LEVEL levelName, LevelInfo lInfo) 
	{
		instance._SetLevelInfo(levelName, lInfo);
	}


	public static void SetLevelCompleteInfo(Utils.LEVEL levelName, bool isComplete) 
	{
		instance._SetLevelCompleteInfo(levelName, isComplete);
	}

	public static void ResetLevels()
	{
		if(instance == null)
		{
			return;
		}
		instance._ResetLevels();
	}

	public static void ResetActualLevel()
	{
		instance._ResetActualLevel();
	}

	#region PRIVATE METHODS
	private LevelInfo _GetLevelInfo(Utils.LEVEL levelName) 
	{
		// A missing level logs an error and returns null, so callers that read fields on the
		// result need the level to exist.
		if( isValid && Levellookup.ContainsKey(levelName)) 
		{
			return Levellookup[levelName];
		}
		Debug.LogError("LevelManager : _GetLevelName : cant find : " + levelName);

		return null;
    }
    private bool _HasLevel(Utils.LEVEL levelName)
    {
        if( isValid && Levellookup.ContainsKey(levelName))
        {
            return true;
        }
        return false;
    }


	private Utils.LEVEL _GetPreviousLevel()
	{
		// Steps back one enum value, or returns LEVEL_1 when the current value is 0 or below.
		if( (int)_actualLevel > 0 )
		{
			return _actualLevel - 1;
		}
		return Utils.LEVEL.LEVEL_1;
	}
	
	private void _NextLevel() 
	{
		// With no levels loaded the current level is left unchanged.
		if( Levellookup.Count == 0 ) 
		{
			return;
		}

		// LEVEL_25 jumps to END_LEVEL, and END_LEVEL is never advanced. Any other level moves to
		// the next enum value, for example LEVEL_3 to LEVEL_4, and is saved.
		if( _actualLevel == Utils.LEVEL.LEVEL_25 )
		{
			_actualLevel = Utils.LEVEL.END_LEVEL;
			PlayerStatInfo.CurrentLevel = _actualLevel;
			PlayerStatInfo.SaveStatInfo();
		}

		if ( _actualLevel != Utils.LEVEL.END_LEVEL )
		{
            _actualLevel = _actualLevel + 1;
		}
		PlayerStatInfo.CurrentLevel = _actualLevel;
		PlayerStatInfo.SaveStatInfo();
    }

	private void _AddLevelInfo(Utils.LEVEL levelName, LevelInfo lInfo) 
	{
		// A duplicate key is ignored, so the first entry added stays.
		if( isValid && !Levellookup.ContainsKey(levelName) ) 
		{
			Levellookup.Add(levelName, lInfo);
		}
	}

	/// <summary>
	/// Replaces an existing entry, or adds a new one.
	/// </summary>
	private void _SetLevelInfo(Utils.LEVEL levelName, LevelInfo lInfo) 
	{
		if( isValid && Levellookup.ContainsKey(levelName)) 
		{
			Levellookup[levelName] = lInfo;
			return;
		}
		_AddLevelInfo(levelName, lInfo);
	}

	private void _SetLevelCompleteInfo( Utils.LEVEL levelName, bool isComplete) 
	{
		if( isValid && Levellookup.ContainsKey(levelName)) 
		{
			// Missing levels are ignored.
			Levellookup[levelName].isLevelComplete = isComplete;
		}
	}

	private void _ResetLevels() 
	{
		foreach( KeyValuePair<Utils.LEVEL, LevelInfo> item in Levellookup ) 
		{
			item.Value.Reset();
		}
		
		_actualLevel = Utils.LEVEL.LEVEL_1;
	}
	
	private void _ResetActualLevel() 
	{
		_actualLevel = Utils.LEVEL.LEVEL_1;
	}

	public static void CreateLevel()
	{
		XmlParser parser = new XmlParser();
		parser.LoadLevelFromResources("level");

		for( int i = 0; i<parser.LevelDictionary.Count; i++)
		{
			// The parse index i serves as both the id and the default key.
			LevelInfo tmp = new LevelInfo(i, (Utils.LEVEL)i,false, parser.LevelDictionary[i].elementInfo, parser.LevelDictionary[i].endLevel );

			tmp.levelBackground1 = parser.LevelDictionary[i].levelInfoData.background1;
			tmp.levelBackground2 = parser.LevelDictionary[i].levelInfoData.background2;
			tmp.isNewElement = parser.LevelDictionary[i].levelInfoData.newElement;
			tmp.newElement = parser.LevelDictionary[i].levelInfoData.newItemName;
			tmp.goalText = parser.LevelDictionary[i].levelInfoData.goalText;
			tmp.beginText = parser.LevelDictionary[i].levelInfoData.beginText;
			tmp.elementText =  parser.LevelDictionary[i].levelInfoData.elementText;
			tmp.musicName = parser.LevelDictionary[i].levelInfoData.music;

			tmp.CreateObjectSpeed = (float)parser.LevelDictionary[i].levelInfoData.createObjectSpeed;
			tmp.ElementMoveSpeed = (float)parser.LevelDictionary[i].levelInfoData.elementMoveSpeed;
			tmp.ElementSize = (float)parser.LevelDictionary[i].levelInfoData.elementSize;

			// The timeline is taken only when the parsed list is non-empty.
			if( parser.LevelDictionary[i].timeline != null && parser.LevelDictionary[i].timeline.Count > 0 ) // if has timeline
			{
				tmp.Timeline = parser.LevelDictionary[i].timeline;
			}

			tmp.levelId = parser.LevelDictionary[i].levelInfoData.levelId;

			if( tmp.levelId != null && tmp.levelId != string.Empty )
			{
				// levelId must name an enum member; Enum.Parse throws on an unknown name.
				instance._AddLevelInfo((Utils.LEVEL)(int)Utils.LEVEL.Parse(typeof(Utils.LEVEL), tmp.levelId), tmp);
			}
			else
			{
				instance._AddLevelInfo((Utils.LEVEL)i, tmp);
			}

		}

		// Buttons are built only in the MainMenu scene and after all levels are added, because
		// InitButtons counts them with HasLevel.
		if( Application.loadedLevelName == "MainMenu" )
		{
			ChallengeMenuManager.InitButtons();
		}
	}

	#endregion
}
