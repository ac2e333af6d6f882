using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// Keeps PlayerStatInfo in a text file under Application.persistentDataPath, one "name=value"
/// line each: every saved property of PlayerStatInfo by its own name, then Gallery and Challenges
/// as rows of 0 and 1, Score.LEVEL lines for the best scores and PowerUp.TYPE lines for the
/// power-ups as "level,unlocked".
/// </summary>
public class PlayerSave
{
	public const string FILE_NAME = "PlayerStat.txt";
	
	// The file the profile was read from.
	private static string _loadedFrom;
	
	public static string FilePath
	{
		get { return Application.persistentDataPath + "/" + FILE_NAME; }
	}
	
	public static void Save()
	{
		List<string> lines = new List<string>();
		
		foreach(PropertyInfo property in _SavedProperties())
		{
			lines.Add(property.Name + "=" + Convert.ToString(property.GetValue(null, null), CultureInfo.InvariantCulture));
		}
		
		lines.Add("Gallery=" + _ToBits(PlayerStatInfo.GalleryInfo.unlocked));
		lines.Add("Challenges=" + _ToBits(PlayerStatInfo.ChallengeLevelInfo.completed));
		
		foreach(KeyValuePair<Utils.LEVEL, int> score in PlayerStatInfo.BestScores)
		{
			lines.Add("Score." + score.Key + "=" + score.Value);
		}
		
		foreach(PowerUp powerUp in PlayerStatInfo.PowerUpInf.powersUp)
		{
			lines.Add("PowerUp." + powerUp.type + "=" + powerUp.level + "," + powerUp.isUnlock);
		}
		
		File.WriteAllLines(FilePath, lines.ToArray());
	}
	
	/// <summary>
	/// The profile is read from a save folder once: it starts from a new player's values and the
	/// file gives back what was saved, so without a file it is a new player. Later calls keep the
	/// profile as the game has left it (a game reset lasts until it is saved). The profile's level
	/// also becomes the level being played when a LevelManager is there.
	/// </summary>
	public static void Load()
	{
		if(_loadedFrom != FilePath)
		{
			_loadedFrom = FilePath;
			_Read();
		}
		
		if(UnityEngine.Object.FindSceneObjectsOfType(typeof(LevelManager)).Length > 0)
		{
			LevelManager.actualLevel = PlayerStatInfo.CurrentLevel;
		}
	}
	
	private static void _Read()
	{
		PlayerStatInfo.Reset();
		PlayerStatInfo.IsSoundOn = true;
		PlayerStatInfo.IsMusicOn = true;
		Array.Clear(PlayerStatInfo.GalleryInfo.unlocked, 0, PlayerStatInfo.GalleryInfo.unlocked.Length);
		Array.Clear(PlayerStatInfo.ChallengeLevelInfo.completed, 0, PlayerStatInfo.ChallengeLevelInfo.completed.Length);
		PlayerStatInfo.BestScores.Clear();
		
		if(!File.Exists(FilePath))
		{
			return;
		}
		
		Dictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>();
		foreach(PropertyInfo property in _SavedProperties())
		{
			properties[property.Name] = property;
		}
		
		foreach(string line in File.ReadAllLines(FilePath))
		{
			int split = line.IndexOf('=');
			if(split < 0)
			{
				continue;
			}
			string name = line.Substring(0, split);
			string value = line.Substring(split + 1);
			
			if(properties.ContainsKey(name))
			{
				PropertyInfo property = properties[name];
				object read = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
				property.SetValue(null, read, null);
			}
			else if(name == "Gallery")
			{
				_FromBits(value, PlayerStatInfo.GalleryInfo.unlocked);
			}
			else if(name == "Challenges")
			{
				_FromBits(value, PlayerStatInfo.ChallengeLevelInfo.completed);
			}
			else if(name.StartsWith("Score."))
			{
				PlayerStatInfo.SetScore((Utils.LEVEL)Enum.Parse(typeof(Utils.LEVEL), name.Substring(6)), int.Parse(value));
			}
			else if(name.StartsWith("PowerUp."))
			{
				Utils.POWER_UP_ELEMENT_TYPE type = (Utils.POWER_UP_ELEMENT_TYPE)Enum.Parse(typeof(Utils.POWER_UP_ELEMENT_TYPE), name.Substring(8));
				string[] parts = value.Split(',');
				foreach(PowerUp powerUp in PlayerStatInfo.PowerUpInf.powersUp)
				{
					if(powerUp.type == type)
					{
						powerUp.level = (Utils.POWER_UP_LEVEL)Enum.Parse(typeof(Utils.POWER_UP_LEVEL), parts[0]);
						powerUp.isUnlock = bool.Parse(parts[1]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The public static properties of PlayerStatInfo that can be read and written, but the score
	/// of the game being played.
	/// </summary>
	private static List<PropertyInfo> _SavedProperties()
	{
		List<PropertyInfo> saved = new List<PropertyInfo>();
		foreach(PropertyInfo property in typeof(PlayerStatInfo).GetProperties(BindingFlags.Public | BindingFlags.Static))
		{
			if(property.CanRead && property.CanWrite && property.Name != "Score")
			{
				saved.Add(property);
			}
		}
		return saved;
	}
	
	private static string _ToBits(bool[] flags)
	{
		string bits = string.Empty;
		for(int i = 0; i < flags.Length; i++)
		{
			bits += flags[i] ? "1" : "0";
		}
		return bits;
	}
	
	private static void _FromBits(string bits, bool[] flags)
	{
		for(int i = 0; i < flags.Length && i < bits.Length; i++)
		{
			flags[i] = bits[i] == '1';
		}
	}
}
